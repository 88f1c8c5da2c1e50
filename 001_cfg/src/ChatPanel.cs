/*
 * A chat host panel that owns a mini chat view and a main chat view and shows or hides them when
 * the UI repel system pushes it aside or releases it. When repelled, it deactivates both views at
 * once and, one frame later, plays their PanelTween forward. When the repel is cancelled, it waits
 * a frame, then reactivates the views, plays the tweens backward, brings the panel to the front
 * and refreshes the mini view's messages. Update only forwards to the mini view's OnUpdate.
 */
using DG.Tweening;
using Moli;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ChatPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/chatpanel.prefab";
    public ReferenceCollector collector;
    public Com_ChatMini m_Com_ChatMini;
    public Com_ChatMain m_Com_ChatMain;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// Slot 0 of the reference list must be the mini view and slot 1 the main view.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] mMap = collector.ReferenceMap;
        {
            {
                Com_ChatMini com = new Com_ChatMini();
                com.InitGeneralObjects(mMap[0] as Moli.ExportUI);
                this.m_Com_ChatMini = com;
            }
            {
                Com_ChatMain com = new Com_ChatMain();
                com.InitGeneralObjects(mMap[1] as Moli.ExportUI);
                this.m_Com_ChatMain = com;
            }
        }
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Com_ChatMini.ClearGeneralObjects();
        this.m_Com_ChatMini = null;
        this.m_Com_ChatMain.ClearGeneralObjects();
        this.m_Com_ChatMain = null;
    }

    /// <summary>
    /// Set to true the first time the delayed callback in OnCustomCancelRepel runs; it is read only
    /// there.
    /// </summary>
    bool m_InitFlag;

    /// <summary>
    /// Sits on the SubPopup layer with the moveUpAndDown repel type, and uses 64 as its custom
    /// repel group id.
    /// </summary>
    public ChatPanel() : base(EUILayer.SubPopup, EUIRepelType.empty, EUIRepelType.moveUpAndDown)
    {
        this.customRepelGroupId = 64;
    }

    protected override void OnShow()
    {
        this.NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
    }

    /// <summary>
    /// The whole restore is deferred one frame. Inside it, the panel is moved to the last sibling
    /// at once and again after 0.3 seconds, and RefreshShowMessage waits one more frame after the
    /// tweens start.
    /// </summary>
    protected override void OnCustomCancelRepel()
    {
        CommonUtils.DelayFrameDoAction(1, () =>
        {
            m_Com_ChatMain.collector.gameObject.SetActive(true);
            m_Com_ChatMini.collector.gameObject.SetActive(true);
            m_Com_ChatMain.initStartTween();
            CommonUtils.DelaySecondDoAction(0.3f, () =>
            {
                transform.SetAsLastSibling();
                if (!m_InitFlag)
                {
                    m_InitFlag = true;
                }
            });
            // Only the mini view's tween direction is checked, and the result is applied to both
            // views, so the two tweens have to stay in step. If they are already going backwards,
            // nothing is replayed.
            if (!m_Com_ChatMini.PanelTween.isBackwards)
            {
                m_Com_ChatMini.PanelTween.PlayBackwards();
                m_Com_ChatMain.PanelTween.PlayBackwards();
            }
            transform.SetAsLastSibling();
            CommonUtils.DelayFrameDoAction(1, () =>
            {
                m_Com_ChatMini.RefreshShowMessage();
            });
        });

    }

    /// <summary>
    /// The views are hidden immediately. The tween reset and forward play wait one frame, and they
    /// run only if the tweens were going backwards.
    /// </summary>
    protected override void OnCustomRepel()
    {
        m_Com_ChatMain.collector.gameObject.SetActive(false);
        m_Com_ChatMini.collector.gameObject.SetActive(false);
        CommonUtils.DelayFrameDoAction(1, () =>
        {
            m_Com_ChatMain.initStartTween();
            CommonUtils.DelaySecondDoAction(0.3f, () =>
            {
            });
            if (m_Com_ChatMini.PanelTween.isBackwards)
            {
                m_Com_ChatMini.PanelTween.PlayForward();
                m_Com_ChatMain.PanelTween.PlayForward();
            }
        });
    }

    /// <summary>
    /// Replaces the base Update without calling it and only drives the mini view.
    /// </summary>
    protected override void Update()
    {
        m_Com_ChatMini.OnUpdate();
    }

}
