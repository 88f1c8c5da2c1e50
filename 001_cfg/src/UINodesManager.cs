using UnityEngine;

/// <summary>
/// The fixed UI nodes of the scene; charactorUI holds the labels over the characters.
/// </summary>
public class UINodesManager : MonoSingleton<UINodesManager>
{
    public Transform charactorUI;

    protected override void OnAwake()
    {
        if (charactorUI == null)
        {
            charactorUI = new GameObject("CharactorUI", typeof(RectTransform)).transform;
            charactorUI.SetParent(transform, false);
        }
    }
}
