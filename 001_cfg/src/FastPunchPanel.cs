/*
 * Shows a card-time clock-in prompt on the upper UI layer. InitGeneralObjects binds its buttons,
 * texts and nested money widget from the prefab. Open records a player uid and then opens the
 * panel. OnShow wires the buttons and fills in the remaining card time and the gold figure. Both
 * action buttons send a Reclamation menu command through RoleManager and then close the panel,
 * while the close and background buttons only close it.
 */
using System; using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoliCore;
using TMPro;
using DG.Tweening;
using Hotfix.Battle;
using Google.Protobuf;
using Hotfix.Lobby;
using Hotfix.PerformanceCenter;
public class FastPunchPanel : UIPanel, IUIGeneral
{
        public const string RESPATH = "assets/res/prefabs/ui/panels/fastpunchpanel.prefab";

    public ReferenceCollector collector;



    public CustomButton m_Btn_Bg;

    public TMPro.TextMeshProUGUI m_Txt_Content;

    public TMPro.TextMeshProUGUI m_Txt_Title;

    public Com_Money m_Com_Money;

    public CustomButton m_Btn_Close;

    public CustomButton m_Btn_All;

    public CustomButton m_Btn_Confirm;


    /// <summary>
    /// Uid passed to Open, which OnShow later hands to the money widget.
    /// </summary>
    private string m_Uid;

    public string GetResPath() { return RESPATH; }

    // IUIGeneral
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null) InitGeneralObjects(rc);
    }

    /// <summary>
    /// 绑定组件，在类初始化的时候执行
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        var index = 0;

        m_Btn_Bg = collector.ReferenceMap[index++] as CustomButton;

        m_Txt_Content = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
        m_Txt_Title = collector.ReferenceMap[index++] as TMPro.TextMeshProUGUI;
        m_Com_Money = new Com_Money();
        // The nested money widget takes the fourth ReferenceMap entry and binds its own children
        // from that ExportUI, so the entry order here must match the prefab.
        m_Com_Money.InitGeneralObjects(collector.ReferenceMap[index++] as ExportUI);
        m_Btn_Close = collector.ReferenceMap[index++] as CustomButton;
        m_Btn_All = collector.ReferenceMap[index++] as CustomButton;

        m_Btn_Confirm = collector.ReferenceMap[index++] as CustomButton;
    }

    /// <summary>
    /// 解绑组件，清理组件引用，在类销毁时调用
    /// </summary>
    public void ClearGeneralObjects()
    {
        collector = null;


        m_Btn_Bg = null;

        m_Txt_Content = null;
        m_Txt_Title = null;
        // The money widget is cleared before it is released, which requires InitGeneralObjects to
        // have run; otherwise m_Com_Money is null at this point.
        m_Com_Money.ClearGeneralObjects(); m_Com_Money = null;
        m_Btn_Close = null;
        m_Btn_All = null;

        m_Btn_Confirm = null;
    }
    public FastPunchPanel() : base(EUILayer.Upper) { }








    public void Open(string uid)
    {
        // Stored before base.Open so the uid is already in place when the panel's show logic reads
        // it.
        m_Uid = uid;

        base.Open();

    }

    protected override void OnShow()
    {
        m_Btn_All.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendMenu(TaskMenuType.Reclamation, "全队打卡");
            Close();

        });

        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Bg.onClick.AddListener(Close);

        m_Btn_Confirm.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendMenu(TaskMenuType.Reclamation, "确定打卡");
            Close();


        });

        // The card currency balance is scaled by SECS_PER_MIN into seconds; for example, a balance
        // of 125 with 60 seconds per minute gives 7500.
        var cardTime = Manager<RoleManager>.Instance.GetCurrenyNum(PlayerDataHolder.MainPlayerUid, PROTO_CURRENCY.PROTO_CURRENCY_CARD) * (int)ConstData.SECS_PER_MIN;



        var h = cardTime / (int)ConstData.SECS_PER_HOUR;
        // Integer division drops remainders: 7500 seconds at 3600 per hour gives h = 2, which
        // leaves 300 seconds, so m = 5 and the label reads 02:05.
        var m = (cardTime - h * (int)ConstData.SECS_PER_HOUR) / (int)ConstData.SECS_PER_MIN;

        m_Txt_Content.text = string.Format("当前卡时剩余：<color=#ec630e>{0:D2}:{1:D2}</color>", h, m);

        m_Com_Money.SetData(m_Uid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, PlayerDataHolder.playerData.cardGold, true, "#008000");




    }

    protected override void OnDestroy()
    {
    }












}
