/*
 * Shows up to ten chest award slots that flip into view for a list of award data, and lets the
 * background close the panel only once the flip has finished. Open(list) stores the list before
 * calling the base Open, and RefreshUI reads it. OnShow hooks the background button, gathers the
 * ten slots into an array in fixed order and calls RefreshUI, which hides and turns the visible
 * slots, then shows one slot per award and rotates it back to face front. m_isClose gates
 * MySelfClose and is set by delayed actions queued in RefreshUI.
 */
using System.Collections.Generic;
using Framework;
using DG.Tweening;

public class MagicalRuinsAwardPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/magicalruinspanel/magicalruinsawardpanel.prefab";

    public ReferenceCollector collector;

    public UnityEngine.UI.Button m_Btn_Background;
    public UnityEngine.UI.Button m_Btn_Main;
    public Com_ChestAward m_Com_ChestAward1;
    public Com_ChestAward m_Com_ChestAward2;
    public Com_ChestAward m_Com_ChestAward3;
    public Com_ChestAward m_Com_ChestAward4;
    public Com_ChestAward m_Com_ChestAward5;
    public Com_ChestAward m_Com_ChestAward6;
    public Com_ChestAward m_Com_ChestAward7;
    public Com_ChestAward m_Com_ChestAward8;
    public Com_ChestAward m_Com_ChestAward9;
    public Com_ChestAward m_Com_ChestAward10;

    /// <summary>
    /// Indexed against m_AwardPrefabs in RefreshUI, so more than ten entries throws
    /// IndexOutOfRangeException.
    /// </summary>
    private List<Proto_AwardData> m_Info;
    private Com_ChestAward[] m_AwardPrefabs;

    public string GetResPath() { return RESPATH; }

    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // Read by position: 0 background button, 1 main button, 2 to 11 chest slots 1 to 10.
        var objArr = collector.ReferenceMap;
        this.m_Btn_Background = objArr[0] as UnityEngine.UI.Button;
        this.m_Btn_Main = objArr[1] as UnityEngine.UI.Button;
        this.m_Com_ChestAward1 = new Com_ChestAward();
        this.m_Com_ChestAward1.InitGeneralObjects(objArr[2] as ExportUI);
        this.m_Com_ChestAward2 = new Com_ChestAward();
        this.m_Com_ChestAward2.InitGeneralObjects(objArr[3] as ExportUI);
        this.m_Com_ChestAward3 = new Com_ChestAward();
        this.m_Com_ChestAward3.InitGeneralObjects(objArr[4] as ExportUI);
        this.m_Com_ChestAward4 = new Com_ChestAward();
        this.m_Com_ChestAward4.InitGeneralObjects(objArr[5] as ExportUI);
        this.m_Com_ChestAward5 = new Com_ChestAward();
        this.m_Com_ChestAward5.InitGeneralObjects(objArr[6] as ExportUI);
        this.m_Com_ChestAward6 = new Com_ChestAward();
        this.m_Com_ChestAward6.InitGeneralObjects(objArr[7] as ExportUI);
        this.m_Com_ChestAward7 = new Com_ChestAward();
        this.m_Com_ChestAward7.InitGeneralObjects(objArr[8] as ExportUI);
        this.m_Com_ChestAward8 = new Com_ChestAward();
        this.m_Com_ChestAward8.InitGeneralObjects(objArr[9] as ExportUI);
        this.m_Com_ChestAward9 = new Com_ChestAward();
        this.m_Com_ChestAward9.InitGeneralObjects(objArr[10] as ExportUI);
        this.m_Com_ChestAward10 = new Com_ChestAward();
        this.m_Com_ChestAward10.InitGeneralObjects(objArr[11] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;

        this.m_Btn_Background = null;
        this.m_Btn_Main = null;
        this.m_Com_ChestAward1.ClearGeneralObjects();
        this.m_Com_ChestAward1 = null;
        this.m_Com_ChestAward2.ClearGeneralObjects();
        this.m_Com_ChestAward2 = null;
        this.m_Com_ChestAward3.ClearGeneralObjects();
        this.m_Com_ChestAward3 = null;
        this.m_Com_ChestAward4.ClearGeneralObjects();
        this.m_Com_ChestAward4 = null;
        this.m_Com_ChestAward5.ClearGeneralObjects();
        this.m_Com_ChestAward5 = null;
        this.m_Com_ChestAward6.ClearGeneralObjects();
        this.m_Com_ChestAward6 = null;
        this.m_Com_ChestAward7.ClearGeneralObjects();
        this.m_Com_ChestAward7 = null;
        this.m_Com_ChestAward8.ClearGeneralObjects();
        this.m_Com_ChestAward8 = null;
        this.m_Com_ChestAward9.ClearGeneralObjects();
        this.m_Com_ChestAward9 = null;
        this.m_Com_ChestAward10.ClearGeneralObjects();
        this.m_Com_ChestAward10 = null;
    }

    public MagicalRuinsAwardPanel() : base(EUILayer.ELowLayer, EUIRepelType.Pop, EUIRepelType.Pop, 0) { }

    public void Open(List<Proto_AwardData> info)
    {
        m_Info = info;
        Open();
    }

    private Hotfix.Core.MEventHandle m_Event;

    protected override void OnShow()
    {
        m_Btn_Background.onClick.AddListener(MySelfClose);
        // Array position decides where each award goes: award i lands in slot i+1.
        m_AwardPrefabs = new[] { m_Com_ChestAward1, m_Com_ChestAward2, m_Com_ChestAward3, m_Com_ChestAward4,
            m_Com_ChestAward5, m_Com_ChestAward6, m_Com_ChestAward7, m_Com_ChestAward8, m_Com_ChestAward9, m_Com_ChestAward10 };

        RefreshUI();
    }

    protected override void OnDestroy()
    {
        Manager<ActivityManager>.Instance.OnEvent.Remove(m_Event);
        m_Event = null;
    }


    private void RefreshUI()
    {
        for (int i = 0; i < m_AwardPrefabs.Length; i++)
        {
            // Only slots left visible from a previous show are reset; Rotate adds 90 degrees
            // around Y to the current local rotation, turning the slot edge-on so the later rotate
            // to zero plays as a flip.
            if (m_AwardPrefabs[i].collector.gameObject.activeSelf)
            {
                m_AwardPrefabs[i].collector.gameObject.SetActive(false);

                m_AwardPrefabs[i].collector.transform.rectTransform().Rotate(new UnityEngine.Vector3(0, 90, 0));
            }
        }

        // Cleared before the flips start so background clicks are ignored until the delay below
        // fires.
        m_isClose = false;
        for (int i = 0; i < m_Info.Count; i++)
        {
            m_AwardPrefabs[i].SetData(m_Info[i]);
            m_AwardPrefabs[i].collector.gameObject.SetActive(true);
            // Tweens back to zero rotation over 0.5 seconds with InOutSine, and the tween is
            // killed once it completes.
            m_AwardPrefabs[i].collector.transform.DOLocalRotate(UnityEngine.Vector3.zero, 0.5f).SetEase(Ease.InOutSine).SetAutoKill(true);

            // One 0.8 second delay is queued per award, all setting the same flag; with an empty
            // list none is queued, so m_isClose stays false and the background never closes the
            // panel.
            CommonUtils.DelaySecondDoAction(0.8f, () => m_isClose = true, true);
        }
    }


    private bool m_isClose = false;//动画是否播放完毕

    private void MySelfClose()
    {
        if (m_isClose)
        {
            Close();
        }

    }

    
}
