/*
 * Lists up to six treatment slots, one player and then pets, built from a pipe-separated string in
 * a UI_WMDataBundle. The player can pick one slot or treat all. Toggling a slot on sets
 * selectindex and the submit caption, and toggling it off returns to treat-all. Submit sends a
 * window reply through NpcManager and closes the panel. A REFRESH_CURE event replaces the bundle
 * and redraws the slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_INJURY : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/ui_injury.prefab";

    public ReferenceCollector collector;

    public Button m_Btn_bg;

    public CustomButton m_Btn_submit;

    public CustomButton m_Btn_Close;

    public Com_TreatmentTargets m_Com_TreatmentTargets1;

    public Com_TreatmentTargets m_Com_TreatmentTargets2;

    public Com_TreatmentTargets m_Com_TreatmentTargets3;

    public Com_TreatmentTargets m_Com_TreatmentTargets4;

    public Com_TreatmentTargets m_Com_TreatmentTargets5;

    public Com_TreatmentTargets m_Com_TreatmentTargets6;
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }

    /// <summary>
    /// Binds by fixed positions 0 to 8 in ReferenceMap. Slots 3 to 8 are nested collectors, each
    /// wrapped in a Com_TreatmentTargets.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;

        this.m_Btn_bg = objs[0] as Button;

        this.m_Btn_submit = objs[1] as CustomButton;

        this.m_Btn_Close = objs[2] as CustomButton;

        this.m_Com_TreatmentTargets1 = new Com_TreatmentTargets();
        this.m_Com_TreatmentTargets1.InitGeneralObjects((ReferenceCollector)objs[3] as ExportUI);

        this.m_Com_TreatmentTargets2 = new Com_TreatmentTargets();
        this.m_Com_TreatmentTargets2.InitGeneralObjects((ReferenceCollector)objs[4] as ExportUI);

        this.m_Com_TreatmentTargets3 = new Com_TreatmentTargets();
        this.m_Com_TreatmentTargets3.InitGeneralObjects((ReferenceCollector)objs[5] as ExportUI);

        this.m_Com_TreatmentTargets4 = new Com_TreatmentTargets();
        this.m_Com_TreatmentTargets4.InitGeneralObjects((ReferenceCollector)objs[6] as ExportUI);

        this.m_Com_TreatmentTargets5 = new Com_TreatmentTargets();
        this.m_Com_TreatmentTargets5.InitGeneralObjects((ReferenceCollector)objs[7] as ExportUI);

        this.m_Com_TreatmentTargets6 = new Com_TreatmentTargets();
        this.m_Com_TreatmentTargets6.InitGeneralObjects((ReferenceCollector)objs[8] as ExportUI);
    }

    /// <summary>
    /// Must follow InitGeneralObjects(ReferenceCollector), because each slot's own
    /// ClearGeneralObjects is called before the slot is nulled.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
            
        this.m_Btn_bg = null;

        this.m_Btn_submit = null;

        this.m_Btn_Close = null;

        this.m_Com_TreatmentTargets1.ClearGeneralObjects();
        this.m_Com_TreatmentTargets1 = null;

        this.m_Com_TreatmentTargets2.ClearGeneralObjects();
        this.m_Com_TreatmentTargets2 = null;

        this.m_Com_TreatmentTargets3.ClearGeneralObjects();
        this.m_Com_TreatmentTargets3 = null;

        this.m_Com_TreatmentTargets4.ClearGeneralObjects();
        this.m_Com_TreatmentTargets4 = null;

        this.m_Com_TreatmentTargets5.ClearGeneralObjects();
        this.m_Com_TreatmentTargets5 = null;

        this.m_Com_TreatmentTargets6.ClearGeneralObjects();
        this.m_Com_TreatmentTargets6 = null;
    }
    //上面代码勿动
    //-------------------------分割线-------------------
    //下面代码自由添加
    private Com_TreatmentTargets[] objs;
    /// <summary>
    /// Source of the slot string in data, and of seqno, objindex and windowType for the submit
    /// request.
    /// </summary>
    private UI_WMDataBundle m_Info;//数据
    private MEventHandle eventHandle;
    /// <summary>
    /// Sum of the per-slot values that RefreshUI parses.
    /// </summary>
    private int totalPrice = 0;
    //选中目标
    private int selectindex = -1;
    public UI_INJURY() : base(EUILayer.PopUp, EUIRepelType.RepelBy, EUIRepelType.RepelTo, 0)
    {
        // Uses the same repel group id as TradeRecordPanel.
        customRepelGroupId = 511;
    }

    public void Open(object obj)
    {
     
        // The argument must be a UI_WMDataBundle with data set, because OnShow calls RefreshUI,
        // which splits m_Info.data.
        m_Info = obj as UI_WMDataBundle;
        Open();
    }

    protected override void OnShow()
    {
        m_Btn_submit.Title.text = "全部治疗";
        objs = new Com_TreatmentTargets[] { m_Com_TreatmentTargets1, m_Com_TreatmentTargets2, m_Com_TreatmentTargets3, m_Com_TreatmentTargets4, m_Com_TreatmentTargets5, m_Com_TreatmentTargets6 };
        //选择切换治疗
        for (int i = 0; i < objs.Length; i++)
        {
            // A per-iteration copy, so each listener captures its own slot number instead of the
            // loop counter.
            int index = i;
            objs[i].toggle.onValueChanged.AddListener((bool ison) =>
            {
                if (ison == true)
                {
                    selectindex = index;
                    m_Btn_submit.Title.text = "治 疗";
                }
                else
                {
                    selectindex = -1;
                    m_Btn_submit.Title.text = "全部治疗";
                }
            });
        }
        ///按钮监听
        m_Btn_submit.onClick.AddListener(() =>
        {
            string Uid_string = Manager<NpcManager>.Instance.wmdb.m_Uid;
            // Treat-all sends option "7". A single slot sends selectindex + 1, so the slot at
            // index 2 sends "3".
            if (selectindex == -1)//全治
            {
                //总价大于0 发战宠的治疗回显给客户端
                if (totalPrice > 0)
                {
                  
                    Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Info.seqno, m_Info.objindex, 0, "7", (int)m_Info.windowType, Uid_string);
                    Close();
                }
                else
                {
                    Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Info.seqno, m_Info.objindex, 0, "7", (int)m_Info.windowType, Uid_string);
                }
            }
            else
            {
                Manager<NpcManager>.Instance.SendWindows(PlayerDataHolder.location.x, PlayerDataHolder.location.y, m_Info.seqno, m_Info.objindex, 0, (selectindex + 1).ToString(), (int)m_Info.windowType, Uid_string);
            }
            Close();
        });
        // Subscribes so that REFRESH_CURE events reach OnEvent while the panel is open.
        eventHandle = Manager<NpcManager>.Instance.OnEvent.Add(OnEvent);
        RefreshUI();
        NeedUpdate = true;
        m_Btn_bg.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
    }
    protected override void OnDestroy()
    {
        // Removes the subscription and resets the selection, the total and the bundle.
        Manager<NpcManager>.Instance.OnEvent.Remove(eventHandle);
        selectindex = -1;
        totalPrice = 0;
        m_Info = null;
    }
    private void OnEvent(NPC_TYPE_EVENT type, object obj)
    {
        if (NPC_TYPE_EVENT.REFRESH_CURE == type)
        {
            // The new bundle replaces the old one before the slots are redrawn.
            m_Info = obj as UI_WMDataBundle;
            RefreshUI();
        }
    }
    protected override void Update()
    {
        base.Update();

    }

    private void RefreshUI()
    {
        // 第一个人物 |102|0|138 第二个宠物 |269|250
        //四个一组
        string[] array = m_Info.data.Split('|');
        // All six slots are hidden and unchecked first, so slots left over from an earlier draw
        // disappear.
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].collector.gameObject.SetActive(false);
            objs[i].toggle.isOn = false;
        }
        totalPrice = 0;
        // Fields are read in groups of four. For eight fields, slot 0 takes its value from field
        // 3. Slot 1 takes its pet index from field 5 and its value from field 7, and totalPrice is
        // the sum of both values.
        for (int i = 0; i < array.Length / 4; i++)
        {
            objs[i].collector.gameObject.SetActive(true);
            int index = array[i * 4 + 3].ToInt(0);
            if (i == 0)
            {
                // Only slot 0 is drawn as the player. Later slots are drawn as pets using field 1
                // of their group.
                objs[0].SetPlayer(index);
            }
            else
            {
                int petIndex = array[i * 4 + 1].ToInt(0);
                objs[i].SetPet(index, petIndex);
            }
            objs[i].collector.gameObject.SetActive(true);
            totalPrice += index;
        }
    }
}
