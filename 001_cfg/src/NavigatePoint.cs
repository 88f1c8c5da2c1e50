using UnityEngine;

/// <summary>
/// A route marker of the world map window: its object and the route node it stands for.
/// </summary>
public class NavigatePoint
{
    public GameObject gameObject;
    public RectTransform rectTransform;
    public int nodeIndex;

    public bool isActive { get; private set; }

    public void SetActive(bool active)
    {
        isActive = active;
        if (gameObject != null)
        {
            gameObject.SetActive(active);
        }
    }
}
