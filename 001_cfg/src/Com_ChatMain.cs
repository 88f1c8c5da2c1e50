using DG.Tweening;
using UnityEngine;

/// <summary>
/// The main chat view beside the mini chat in ChatPanel; slides out with it when ChatPanel is
/// pushed aside and back when it returns.
/// </summary>
public class Com_ChatMain : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_chatmain.prefab";

    public ReferenceCollector collector;

    /// <summary>
    /// Paused and reusable like the mini chat's: backwards is the shown position, forwards slid out.
    /// </summary>
    public Tween PanelTween;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var reference = collectorObj.GetComponent<ReferenceCollector>();
        if (reference != null)
        {
            InitGeneralObjects(reference);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
    }

    public void ClearGeneralObjects()
    {
        PanelTween?.Kill();
        PanelTween = null;
        collector = null;
    }

    /// <summary>
    /// Builds the slide tween on first use, from the view's current (shown) position.
    /// </summary>
    public void initStartTween()
    {
        if (PanelTween != null)
        {
            return;
        }
        RectTransform rect = collector.GetComponent<RectTransform>();
        PanelTween = rect.DOAnchorPosX(-870, 0.05f).SetAutoKill(false).SetUpdate(true).SetEase(Ease.Linear).Pause();
        PanelTween.PlayBackwards();
    }
}
