/*
 * Scales the icon to Scale, or back to one, with a near-instant DOTween tween when DoScale runs
 * while Enable is set; a null icon is skipped.
 */
using DG.Tweening;
using UnityEngine;

public class ClickMove : MonoBehaviour
{
    [SerializeField]
    private RectTransform icon;

    [SerializeField] private float Scale = 1f;
    [SerializeField]
    public bool Enable = false;
    public void DoScale(bool ison)
    {
        if(Enable)
        {
            if (ison)
            {
                icon?.DOScale(new Vector3(Scale, Scale, 1f), 0.001f);
            }
            else
            {
                icon?.DOScale(Vector3.one, 0.001f);
            }
        }
    }
}
