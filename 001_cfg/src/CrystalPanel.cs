/*
 * Runs a Unity panel that shows one crystal's level, experience, durability, element split and
 * bonus attributes, and sends the player's actions back through RoleManager.SendCrystal with a
 * text action tag. Open(object) stores the first Proto_SC_Crystal, OnShow wires every listener
 * through Init and then renders that reply, and later replies arrive through OnEvent into
 * RefreshUi, which branches on the reply's Type string. The four element sliders and their labels
 * share one index order (earth, water, fire, wind), used by the slider rules, the adjust
 * confirmation and resetIcon. Level configuration is fetched only on first demand, with openType
 * recording which overlay to open once it arrives, and RestSimulation rolls a local random preview
 * from it. OnDestroy unsubscribes and drops what Init built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using DG.Tweening;
using Proto_p1;
using System.Linq;
using N36.HexString;
using Hotfix.Core;

/// <summary>
/// Widget fields below are filled by InitGeneralObjects from the prefab's ReferenceCollector and
/// emptied by ClearGeneralObjects. The private state declared after them is built in Init and reset
/// in OnDestroy.
/// </summary>
public class CrystalPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Returned by GetResPath as the prefab location for this panel.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/crystalpanel.prefab";
     public ReferenceCollector collector;
    public UnityEngine.UI.Button m_Btn_Background;
    public Com_Currency m_Currency;
    public CustomButton m_Btn_Describe;
    public Com_Item m_Com_Item;
    public Com_GreenBatEpx m_Com_durable;
    public CustomButton m_Btn_addDurable;
    public Com_GreenBatEpx m_Com_exp;
    public CustomButton m_Btn_addExp;
    public UnityEngine.UI.Toggle m_Tog_useType;
    public Com_Item m_Com_ItemLow;
    public Com_Item m_Com_ItemMiddle;
    public Com_Item m_Com_ItemHigh;
    public UnityEngine.UI.ScrollRect m_URollv_Attr;
    public Com_AttrInStore m_Com_AttrAttack;
    public Com_AttrInStore m_Com_AttrDef;
    public Com_AttrInStore m_Com_AttrQuick;
    public Com_AttrInStore m_Com_AttrMagic;
    public Com_AttrInStore m_Com_AttrSleep;
    public Com_AttrInStore m_Com_AttrConfusion;
    public Com_AttrInStore m_Com_AttrStone;
    public Com_AttrInStore m_Com_AttrAmnesia;
    public Com_AttrInStore m_Com_AttrPoison;
    public Com_AttrInStore m_Com_AttrDrunk;
    public Com_AttrInStore m_Com_AttrCritical;
    public Com_AttrInStore m_Com_AttrCounter;
    public Com_AttrInStore m_Com_AttrAvoid;
    public Com_AttrInStore m_Com_AttrHitrate;
    public Com_AttrInStore m_Com_AttrHp;
    public Com_AttrInStore m_Com_AttrMp;
    public Com_AttrInStore m_Com_AttrMogong;
    public Com_AttrInStore m_Com_AttrHuiFu;
    public CustomButton m_Btn_NextLevel;
    public CustomButton m_Btn_See;
    public CustomButton m_Btn_Reset;
    public CustomButton m_Btn_ChangeAttr;
    public CustomButton m_Btn_Inject;
    public TMPro.TextMeshProUGUI m_Txt_attrNumEarth;
    public UnityEngine.UI.Slider m_USld_Earth;
    public Com_Money m_Com_MoneyEarth;
    public TMPro.TextMeshProUGUI m_Txt_attrNumWater;
    public UnityEngine.UI.Slider m_USld_Water;
    public Com_Money m_Com_MoneyWater;
    public TMPro.TextMeshProUGUI m_Txt_attrNumFire;
    public UnityEngine.UI.Slider m_USld_Fire;
    public Com_Money m_Com_MoneyFire;
    public TMPro.TextMeshProUGUI m_Txt_attrNumWind;
    public UnityEngine.UI.Slider m_USld_Wind;
    public Com_Money m_Com_MoneyWind;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public CustomButton m_Btn_Close;
    public UnityEngine.GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public CustomToggle m_Tog_Tab_5;
    public Com_Mulit m_Com_Mulit;
    public UnityEngine.GameObject m_Obj_Default;
    public UnityEngine.GameObject m_Obj_changeWin;
    public CustomButton m_Btn_BgChange;
    public Com_Money m_Com_M_Water;
    public Com_Money m_Com_M_Earth;
    public Com_Money m_Com_M_Fire;
    public Com_Money m_Com_M_Wind;
    public CustomButton m_Btn_ChangeSure;
    public CustomButton m_Btn_ChangeCancel;
    public UnityEngine.GameObject m_Obj_ViewAttr;
    public Com_AttrInStore m_Com_LeftAttack;
    public Com_AttrInStore m_Com_LeftDef;
    public Com_AttrInStore m_Com_LeftQuick;
    public Com_AttrInStore m_Com_LeftMagic;
    public Com_AttrInStore m_Com_LeftSleep;
    public Com_AttrInStore m_Com_LeftConfusion;
    public Com_AttrInStore m_Com_LeftStone;
    public Com_AttrInStore m_Com_LeftAmnesia;
    public Com_AttrInStore m_Com_LeftPoison;
    public Com_AttrInStore m_Com_LeftDrunk;
    public Com_AttrInStore m_Com_LeftCritical;
    public Com_AttrInStore m_Com_LeftCounter;
    public Com_AttrInStore m_Com_LeftAvoid;
    public Com_AttrInStore m_Com_LeftHitrate;
    public Com_AttrInStore m_Com_LeftHp;
    public Com_AttrInStore m_Com_LeftMp;
    public Com_AttrInStore m_Com_LeftMogong;
    public Com_AttrInStore m_Com_LeftHuiFu;
    public Com_AttrInStore m_Com_RightAttack;
    public Com_AttrInStore m_Com_RightDef;
    public Com_AttrInStore m_Com_RightQuick;
    public Com_AttrInStore m_Com_RightMagic;
    public Com_AttrInStore m_Com_RightSleep;
    public Com_AttrInStore m_Com_RightAmnesia;
    public Com_AttrInStore m_Com_RightConfusion;
    public Com_AttrInStore m_Com_RightStone;
    public Com_AttrInStore m_Com_RightPoison;
    public Com_AttrInStore m_Com_RightDrunk;
    public Com_AttrInStore m_Com_RightCritical;
    public Com_AttrInStore m_Com_RightCounter;
    public Com_AttrInStore m_Com_RightAvoid;
    public Com_AttrInStore m_Com_RightHitrate;
    public Com_AttrInStore m_Com_RightHp;
    public Com_AttrInStore m_Com_RightMp;
    public Com_AttrInStore m_Com_RightMogong;
    public Com_AttrInStore m_Com_RightHuiFu;
    public TMPro.TextMeshProUGUI m_Txt_ViewLevel;
    public CustomButton m_Btn_RestSimulation;
    public UnityEngine.GameObject m_Obj_NextLevel;
    public CustomButton m_Btn_BgNext;
    public TMPro.TextMeshProUGUI m_Txt_NowLevel;
    public TMPro.TextMeshProUGUI m_Txt_NextLevel;
    public UnityEngine.UI.ScrollRect m_URollv_AttrList;
    public Com_CrystalShowAttr m_Com_CrystalShowAttr;
    public UnityEngine.GameObject m_Obj_Notice;

	public string GetResPath()
	{
	    return RESPATH;
    }

	/// <summary>
	/// Looks up the ReferenceCollector on the given object and binds through the overload below. If
	/// the object has no collector, nothing is bound and every widget field keeps its previous
	/// value.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent< ReferenceCollector>();

        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // ReferenceMap is read purely by position. Each index below must match the slot order in
        // the prefab's collector, so inserting or removing a slot shifts every later binding.
        // Plain widgets are taken with an as-cast, which yields null on a type mismatch rather
        // than throwing.
        UnityEngine.Object[] objects = collector.ReferenceMap;
		
        m_Btn_Background = (objects[0]) as UnityEngine.UI.Button;
        m_Currency = new Com_Currency();
        // Composite widgets get a wrapper object of their own, bound from the nested ExportUI at
        // that slot cast to ReferenceCollector. The wrapper then exposes its own child widgets,
        // such as m_Txt_Money or m_Img_Icon used later in this class.
        m_Currency.InitGeneralObjects((ReferenceCollector)(objects[1] as ExportUI));
        m_Btn_Describe = (objects[2]) as CustomButton;
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects((ReferenceCollector)(objects[3] as ExportUI));
        m_Com_durable = new Com_GreenBatEpx();
        m_Com_durable.InitGeneralObjects((ReferenceCollector)(objects[4] as ExportUI));
        m_Btn_addDurable = (objects[5]) as CustomButton;
        m_Com_exp = new Com_GreenBatEpx();
        m_Com_exp.InitGeneralObjects((ReferenceCollector)(objects[6] as ExportUI));
        m_Btn_addExp = (objects[7]) as CustomButton;
        m_Tog_useType = (objects[8]) as UnityEngine.UI.Toggle;
        m_Com_ItemLow = new Com_Item();
        m_Com_ItemLow.InitGeneralObjects((ReferenceCollector)(objects[9] as ExportUI));
        m_Com_ItemMiddle = new Com_Item();
        m_Com_ItemMiddle.InitGeneralObjects((ReferenceCollector)(objects[10] as ExportUI));
        m_Com_ItemHigh = new Com_Item();
        m_Com_ItemHigh.InitGeneralObjects((ReferenceCollector)(objects[11] as ExportUI));
        m_URollv_Attr = (objects[12]) as UnityEngine.UI.ScrollRect;
        m_Com_AttrAttack = new Com_AttrInStore();
        m_Com_AttrAttack.InitGeneralObjects((ReferenceCollector)(objects[13] as ExportUI));
        m_Com_AttrDef = new Com_AttrInStore();
        m_Com_AttrDef.InitGeneralObjects((ReferenceCollector)(objects[14] as ExportUI));
        m_Com_AttrQuick = new Com_AttrInStore();
        m_Com_AttrQuick.InitGeneralObjects((ReferenceCollector)(objects[15] as ExportUI));
        m_Com_AttrMagic = new Com_AttrInStore();
        m_Com_AttrMagic.InitGeneralObjects((ReferenceCollector)(objects[16] as ExportUI));
        m_Com_AttrSleep = new Com_AttrInStore();
        m_Com_AttrSleep.InitGeneralObjects((ReferenceCollector)(objects[17] as ExportUI));
        m_Com_AttrConfusion = new Com_AttrInStore();
        m_Com_AttrConfusion.InitGeneralObjects((ReferenceCollector)(objects[18] as ExportUI));
        m_Com_AttrStone = new Com_AttrInStore();
        m_Com_AttrStone.InitGeneralObjects((ReferenceCollector)(objects[19] as ExportUI));
        m_Com_AttrAmnesia = new Com_AttrInStore();
        m_Com_AttrAmnesia.InitGeneralObjects((ReferenceCollector)(objects[20] as ExportUI));
        m_Com_AttrPoison = new Com_AttrInStore();
        m_Com_AttrPoison.InitGeneralObjects((ReferenceCollector)(objects[21] as ExportUI));
        m_Com_AttrDrunk = new Com_AttrInStore();
        m_Com_AttrDrunk.InitGeneralObjects((ReferenceCollector)(objects[22] as ExportUI));
        m_Com_AttrCritical = new Com_AttrInStore();
        m_Com_AttrCritical.InitGeneralObjects((ReferenceCollector)(objects[23] as ExportUI));
        m_Com_AttrCounter = new Com_AttrInStore();
        m_Com_AttrCounter.InitGeneralObjects((ReferenceCollector)(objects[24] as ExportUI));
        m_Com_AttrAvoid = new Com_AttrInStore();
        m_Com_AttrAvoid.InitGeneralObjects((ReferenceCollector)(objects[25] as ExportUI));
        m_Com_AttrHitrate = new Com_AttrInStore();
        m_Com_AttrHitrate.InitGeneralObjects((ReferenceCollector)(objects[26] as ExportUI));
        m_Com_AttrHp = new Com_AttrInStore();
        m_Com_AttrHp.InitGeneralObjects((ReferenceCollector)(objects[27] as ExportUI));
        m_Com_AttrMp = new Com_AttrInStore();
        m_Com_AttrMp.InitGeneralObjects((ReferenceCollector)(objects[28] as ExportUI));
        m_Com_AttrMogong = new Com_AttrInStore();
        m_Com_AttrMogong.InitGeneralObjects((ReferenceCollector)(objects[29] as ExportUI));
        m_Com_AttrHuiFu = new Com_AttrInStore();
        m_Com_AttrHuiFu.InitGeneralObjects((ReferenceCollector)(objects[30] as ExportUI));
        m_Btn_NextLevel = (objects[31]) as CustomButton;
        m_Btn_See = (objects[32]) as CustomButton;
        m_Btn_Reset = (objects[33]) as CustomButton;
        m_Btn_ChangeAttr = (objects[34]) as CustomButton;
        m_Btn_Inject = (objects[35]) as CustomButton;
        m_Txt_attrNumEarth = (objects[36]) as TMPro.TextMeshProUGUI;
        m_USld_Earth = (objects[37]) as UnityEngine.UI.Slider;
        m_Com_MoneyEarth = new Com_Money();
        m_Com_MoneyEarth.InitGeneralObjects((ReferenceCollector)(objects[38] as ExportUI));
        m_Txt_attrNumWater = (objects[39]) as TMPro.TextMeshProUGUI;
        m_USld_Water = (objects[40]) as UnityEngine.UI.Slider;
        m_Com_MoneyWater = new Com_Money();
        m_Com_MoneyWater.InitGeneralObjects((ReferenceCollector)(objects[41] as ExportUI));
        m_Txt_attrNumFire = (objects[42]) as TMPro.TextMeshProUGUI;
        m_USld_Fire = (objects[43]) as UnityEngine.UI.Slider;
        m_Com_MoneyFire = new Com_Money();
        m_Com_MoneyFire.InitGeneralObjects((ReferenceCollector)(objects[44] as ExportUI));
        m_Txt_attrNumWind = (objects[45]) as TMPro.TextMeshProUGUI;
        m_USld_Wind = (objects[46]) as UnityEngine.UI.Slider;
        m_Com_MoneyWind = new Com_Money();
        m_Com_MoneyWind.InitGeneralObjects((ReferenceCollector)(objects[47] as ExportUI));
        m_Txt_Title = (objects[48]) as TMPro.TextMeshProUGUI;
        m_Btn_Close = (objects[49]) as CustomButton;
        m_Obj_TabList = (objects[50]) as UnityEngine.GameObject;
        m_Tog_Tab_1 = (objects[51]) as CustomToggle;
        m_Tog_Tab_2 = (objects[52]) as CustomToggle;
        m_Tog_Tab_3 = (objects[53]) as CustomToggle;
        m_Tog_Tab_4 = (objects[54]) as CustomToggle;
        m_Tog_Tab_5 = (objects[55]) as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((ReferenceCollector)(objects[56] as ExportUI));
        m_Obj_Default = (objects[57]) as UnityEngine.GameObject;
        m_Obj_changeWin = (objects[58]) as UnityEngine.GameObject;
        m_Btn_BgChange = (objects[59]) as CustomButton;
        m_Com_M_Water = new Com_Money();
        m_Com_M_Water.InitGeneralObjects((ReferenceCollector)(objects[60] as ExportUI));
        m_Com_M_Earth = new Com_Money();
        m_Com_M_Earth.InitGeneralObjects((ReferenceCollector)(objects[61] as ExportUI));
        m_Com_M_Fire = new Com_Money();
        m_Com_M_Fire.InitGeneralObjects((ReferenceCollector)(objects[62] as ExportUI));
        m_Com_M_Wind = new Com_Money();
        m_Com_M_Wind.InitGeneralObjects((ReferenceCollector)(objects[63] as ExportUI));
        m_Btn_ChangeSure = (objects[64]) as CustomButton;
        m_Btn_ChangeCancel = (objects[65]) as CustomButton;
        m_Obj_ViewAttr = (objects[66]) as UnityEngine.GameObject;
        m_Com_LeftAttack = new Com_AttrInStore();
        m_Com_LeftAttack.InitGeneralObjects((ReferenceCollector)(objects[67] as ExportUI));
        m_Com_LeftDef = new Com_AttrInStore();
        m_Com_LeftDef.InitGeneralObjects((ReferenceCollector)(objects[68] as ExportUI));
        m_Com_LeftQuick = new Com_AttrInStore();
        m_Com_LeftQuick.InitGeneralObjects((ReferenceCollector)(objects[69] as ExportUI));
        m_Com_LeftMagic = new Com_AttrInStore();
        m_Com_LeftMagic.InitGeneralObjects((ReferenceCollector)(objects[70] as ExportUI));
        m_Com_LeftSleep = new Com_AttrInStore();
        m_Com_LeftSleep.InitGeneralObjects((ReferenceCollector)(objects[71] as ExportUI));
        m_Com_LeftConfusion = new Com_AttrInStore();
        m_Com_LeftConfusion.InitGeneralObjects((ReferenceCollector)(objects[72] as ExportUI));
        m_Com_LeftStone = new Com_AttrInStore();
        m_Com_LeftStone.InitGeneralObjects((ReferenceCollector)(objects[73] as ExportUI));
        m_Com_LeftAmnesia = new Com_AttrInStore();
        m_Com_LeftAmnesia.InitGeneralObjects((ReferenceCollector)(objects[74] as ExportUI));
        m_Com_LeftPoison = new Com_AttrInStore();
        m_Com_LeftPoison.InitGeneralObjects((ReferenceCollector)(objects[75] as ExportUI));
        m_Com_LeftDrunk = new Com_AttrInStore();
        m_Com_LeftDrunk.InitGeneralObjects((ReferenceCollector)(objects[76] as ExportUI));
        m_Com_LeftCritical = new Com_AttrInStore();
        m_Com_LeftCritical.InitGeneralObjects((ReferenceCollector)(objects[77] as ExportUI));
        m_Com_LeftCounter = new Com_AttrInStore();
        m_Com_LeftCounter.InitGeneralObjects((ReferenceCollector)(objects[78] as ExportUI));
        m_Com_LeftAvoid = new Com_AttrInStore();
        m_Com_LeftAvoid.InitGeneralObjects((ReferenceCollector)(objects[79] as ExportUI));
        m_Com_LeftHitrate = new Com_AttrInStore();
        m_Com_LeftHitrate.InitGeneralObjects((ReferenceCollector)(objects[80] as ExportUI));
        m_Com_LeftHp = new Com_AttrInStore();
        m_Com_LeftHp.InitGeneralObjects((ReferenceCollector)(objects[81] as ExportUI));
        m_Com_LeftMp = new Com_AttrInStore();
        m_Com_LeftMp.InitGeneralObjects((ReferenceCollector)(objects[82] as ExportUI));
        m_Com_LeftMogong = new Com_AttrInStore();
        m_Com_LeftMogong.InitGeneralObjects((ReferenceCollector)(objects[83] as ExportUI));
        m_Com_LeftHuiFu = new Com_AttrInStore();
        m_Com_LeftHuiFu.InitGeneralObjects((ReferenceCollector)(objects[84] as ExportUI));
        m_Com_RightAttack = new Com_AttrInStore();
        m_Com_RightAttack.InitGeneralObjects((ReferenceCollector)(objects[85] as ExportUI));
        m_Com_RightDef = new Com_AttrInStore();
        m_Com_RightDef.InitGeneralObjects((ReferenceCollector)(objects[86] as ExportUI));
        m_Com_RightQuick = new Com_AttrInStore();
        m_Com_RightQuick.InitGeneralObjects((ReferenceCollector)(objects[87] as ExportUI));
        m_Com_RightMagic = new Com_AttrInStore();
        m_Com_RightMagic.InitGeneralObjects((ReferenceCollector)(objects[88] as ExportUI));
        m_Com_RightSleep = new Com_AttrInStore();
        m_Com_RightSleep.InitGeneralObjects((ReferenceCollector)(objects[89] as ExportUI));
        m_Com_RightAmnesia = new Com_AttrInStore();
        m_Com_RightAmnesia.InitGeneralObjects((ReferenceCollector)(objects[90] as ExportUI));
        m_Com_RightConfusion = new Com_AttrInStore();
        m_Com_RightConfusion.InitGeneralObjects((ReferenceCollector)(objects[91] as ExportUI));
        m_Com_RightStone = new Com_AttrInStore();
        m_Com_RightStone.InitGeneralObjects((ReferenceCollector)(objects[92] as ExportUI));
        m_Com_RightPoison = new Com_AttrInStore();
        m_Com_RightPoison.InitGeneralObjects((ReferenceCollector)(objects[93] as ExportUI));
        m_Com_RightDrunk = new Com_AttrInStore();
        m_Com_RightDrunk.InitGeneralObjects((ReferenceCollector)(objects[94] as ExportUI));
        m_Com_RightCritical = new Com_AttrInStore();
        m_Com_RightCritical.InitGeneralObjects((ReferenceCollector)(objects[95] as ExportUI));
        m_Com_RightCounter = new Com_AttrInStore();
        m_Com_RightCounter.InitGeneralObjects((ReferenceCollector)(objects[96] as ExportUI));
        m_Com_RightAvoid = new Com_AttrInStore();
        m_Com_RightAvoid.InitGeneralObjects((ReferenceCollector)(objects[97] as ExportUI));
        m_Com_RightHitrate = new Com_AttrInStore();
        m_Com_RightHitrate.InitGeneralObjects((ReferenceCollector)(objects[98] as ExportUI));
        m_Com_RightHp = new Com_AttrInStore();
        m_Com_RightHp.InitGeneralObjects((ReferenceCollector)(objects[99] as ExportUI));
        m_Com_RightMp = new Com_AttrInStore();
        m_Com_RightMp.InitGeneralObjects((ReferenceCollector)(objects[100] as ExportUI));
        m_Com_RightMogong = new Com_AttrInStore();
        m_Com_RightMogong.InitGeneralObjects((ReferenceCollector)(objects[101] as ExportUI));
        m_Com_RightHuiFu = new Com_AttrInStore();
        m_Com_RightHuiFu.InitGeneralObjects((ReferenceCollector)(objects[102] as ExportUI));
        m_Txt_ViewLevel = (objects[103]) as TMPro.TextMeshProUGUI;
        m_Btn_RestSimulation = (objects[104]) as CustomButton;
        m_Obj_NextLevel = (objects[105]) as UnityEngine.GameObject;
        m_Btn_BgNext = (objects[106]) as CustomButton;
        m_Txt_NowLevel = (objects[107]) as TMPro.TextMeshProUGUI;
        m_Txt_NextLevel = (objects[108]) as TMPro.TextMeshProUGUI;
        m_URollv_AttrList = (objects[109]) as UnityEngine.UI.ScrollRect;
        m_Com_CrystalShowAttr = new Com_CrystalShowAttr();
        m_Com_CrystalShowAttr.InitGeneralObjects((ReferenceCollector)(objects[110] as ExportUI));
        // Slot 111 is the last one read, so the collector must hold at least 112 entries or the
        // indexing throws.
        m_Obj_Notice = (objects[111]) as UnityEngine.GameObject;
    }

	/// <summary>
	/// Undoes InitGeneralObjects field by field. It dereferences each wrapper, so it expects a
	/// completed InitGeneralObjects call.
	/// </summary>
	public void ClearGeneralObjects()
    {
        collector = null;

        m_Btn_Background = null;
        // Each nested wrapper is cleared before its field is set to null, so the wrapper also
        // drops the widget references it holds.
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
        m_Btn_Describe = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Com_durable.ClearGeneralObjects();
        m_Com_durable = null;
        m_Btn_addDurable = null;
        m_Com_exp.ClearGeneralObjects();
        m_Com_exp = null;
        m_Btn_addExp = null;
        m_Tog_useType = null;
        m_Com_ItemLow.ClearGeneralObjects();
        m_Com_ItemLow = null;
        m_Com_ItemMiddle.ClearGeneralObjects();
        m_Com_ItemMiddle = null;
        m_Com_ItemHigh.ClearGeneralObjects();
        m_Com_ItemHigh = null;
        m_URollv_Attr = null;
        m_Com_AttrAttack.ClearGeneralObjects();
        m_Com_AttrAttack = null;
        m_Com_AttrDef.ClearGeneralObjects();
        m_Com_AttrDef = null;
        m_Com_AttrQuick.ClearGeneralObjects();
        m_Com_AttrQuick = null;
        m_Com_AttrMagic.ClearGeneralObjects();
        m_Com_AttrMagic = null;
        m_Com_AttrSleep.ClearGeneralObjects();
        m_Com_AttrSleep = null;
        m_Com_AttrConfusion.ClearGeneralObjects();
        m_Com_AttrConfusion = null;
        m_Com_AttrStone.ClearGeneralObjects();
        m_Com_AttrStone = null;
        m_Com_AttrAmnesia.ClearGeneralObjects();
        m_Com_AttrAmnesia = null;
        m_Com_AttrPoison.ClearGeneralObjects();
        m_Com_AttrPoison = null;
        m_Com_AttrDrunk.ClearGeneralObjects();
        m_Com_AttrDrunk = null;
        m_Com_AttrCritical.ClearGeneralObjects();
        m_Com_AttrCritical = null;
        m_Com_AttrCounter.ClearGeneralObjects();
        m_Com_AttrCounter = null;
        m_Com_AttrAvoid.ClearGeneralObjects();
        m_Com_AttrAvoid = null;
        m_Com_AttrHitrate.ClearGeneralObjects();
        m_Com_AttrHitrate = null;
        m_Com_AttrHp.ClearGeneralObjects();
        m_Com_AttrHp = null;
        m_Com_AttrMp.ClearGeneralObjects();
        m_Com_AttrMp = null;
        m_Com_AttrMogong.ClearGeneralObjects();
        m_Com_AttrMogong = null;
        m_Com_AttrHuiFu.ClearGeneralObjects();
        m_Com_AttrHuiFu = null;
        m_Btn_NextLevel = null;
        m_Btn_See = null;
        m_Btn_Reset = null;
        m_Btn_ChangeAttr = null;
        m_Btn_Inject = null;
        m_Txt_attrNumEarth = null;
        m_USld_Earth = null;
        m_Com_MoneyEarth.ClearGeneralObjects();
        m_Com_MoneyEarth = null;
        m_Txt_attrNumWater = null;
        m_USld_Water = null;
        m_Com_MoneyWater.ClearGeneralObjects();
        m_Com_MoneyWater = null;
        m_Txt_attrNumFire = null;
        m_USld_Fire = null;
        m_Com_MoneyFire.ClearGeneralObjects();
        m_Com_MoneyFire = null;
        m_Txt_attrNumWind = null;
        m_USld_Wind = null;
        m_Com_MoneyWind.ClearGeneralObjects();
        m_Com_MoneyWind = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Obj_changeWin = null;
        m_Btn_BgChange = null;
        m_Com_M_Water.ClearGeneralObjects();
        m_Com_M_Water = null;
        m_Com_M_Earth.ClearGeneralObjects();
        m_Com_M_Earth = null;
        m_Com_M_Fire.ClearGeneralObjects();
        m_Com_M_Fire = null;
        m_Com_M_Wind.ClearGeneralObjects();
        m_Com_M_Wind = null;
        m_Btn_ChangeSure = null;
        m_Btn_ChangeCancel = null;
        m_Obj_ViewAttr = null;
        m_Com_LeftAttack.ClearGeneralObjects();
        m_Com_LeftAttack = null;
        m_Com_LeftDef.ClearGeneralObjects();
        m_Com_LeftDef = null;
        m_Com_LeftQuick.ClearGeneralObjects();
        m_Com_LeftQuick = null;
        m_Com_LeftMagic.ClearGeneralObjects();
        m_Com_LeftMagic = null;
        m_Com_LeftSleep.ClearGeneralObjects();
        m_Com_LeftSleep = null;
        m_Com_LeftConfusion.ClearGeneralObjects();
        m_Com_LeftConfusion = null;
        m_Com_LeftStone.ClearGeneralObjects();
        m_Com_LeftStone = null;
        m_Com_LeftAmnesia.ClearGeneralObjects();
        m_Com_LeftAmnesia = null;
        m_Com_LeftPoison.ClearGeneralObjects();
        m_Com_LeftPoison = null;
        m_Com_LeftDrunk.ClearGeneralObjects();
        m_Com_LeftDrunk = null;
        m_Com_LeftCritical.ClearGeneralObjects();
        m_Com_LeftCritical = null;
        m_Com_LeftCounter.ClearGeneralObjects();
        m_Com_LeftCounter = null;
        m_Com_LeftAvoid.ClearGeneralObjects();
        m_Com_LeftAvoid = null;
        m_Com_LeftHitrate.ClearGeneralObjects();
        m_Com_LeftHitrate = null;
        m_Com_LeftHp.ClearGeneralObjects();
        m_Com_LeftHp = null;
        m_Com_LeftMp.ClearGeneralObjects();
        m_Com_LeftMp = null;
        m_Com_LeftMogong.ClearGeneralObjects();
        m_Com_LeftMogong = null;
        m_Com_LeftHuiFu.ClearGeneralObjects();
        m_Com_LeftHuiFu = null;
        m_Com_RightAttack.ClearGeneralObjects();
        m_Com_RightAttack = null;
        m_Com_RightDef.ClearGeneralObjects();
        m_Com_RightDef = null;
        m_Com_RightQuick.ClearGeneralObjects();
        m_Com_RightQuick = null;
        m_Com_RightMagic.ClearGeneralObjects();
        m_Com_RightMagic = null;
        m_Com_RightSleep.ClearGeneralObjects();
        m_Com_RightSleep = null;
        m_Com_RightAmnesia.ClearGeneralObjects();
        m_Com_RightAmnesia = null;
        m_Com_RightConfusion.ClearGeneralObjects();
        m_Com_RightConfusion = null;
        m_Com_RightStone.ClearGeneralObjects();
        m_Com_RightStone = null;
        m_Com_RightPoison.ClearGeneralObjects();
        m_Com_RightPoison = null;
        m_Com_RightDrunk.ClearGeneralObjects();
        m_Com_RightDrunk = null;
        m_Com_RightCritical.ClearGeneralObjects();
        m_Com_RightCritical = null;
        m_Com_RightCounter.ClearGeneralObjects();
        m_Com_RightCounter = null;
        m_Com_RightAvoid.ClearGeneralObjects();
        m_Com_RightAvoid = null;
        m_Com_RightHitrate.ClearGeneralObjects();
        m_Com_RightHitrate = null;
        m_Com_RightHp.ClearGeneralObjects();
        m_Com_RightHp = null;
        m_Com_RightMp.ClearGeneralObjects();
        m_Com_RightMp = null;
        m_Com_RightMogong.ClearGeneralObjects();
        m_Com_RightMogong = null;
        m_Com_RightHuiFu.ClearGeneralObjects();
        m_Com_RightHuiFu = null;
        m_Txt_ViewLevel = null;
        m_Btn_RestSimulation = null;
        m_Obj_NextLevel = null;
        m_Btn_BgNext = null;
        m_Txt_NowLevel = null;
        m_Txt_NextLevel = null;
        m_URollv_AttrList = null;
        m_Com_CrystalShowAttr.ClearGeneralObjects();
        m_Com_CrystalShowAttr = null;
        m_Obj_Notice = null;
    }
    /// <summary>
    /// Element units per adjust point. The confirm window shows point × neednum for each element,
    /// and the confirm button divides those amounts back by neednum.
    /// </summary>
    private int neednum;
    /// <summary>
    /// Reset point cost copied from the crystal data reply.
    /// </summary>
    private int resetCost;
    /// <summary>
    /// True only while RefreshUi writes server values into the sliders. The slider listeners return
    /// at once while it is set, so those writes are not treated as player moves.
    /// </summary>
    private bool changeFlag = false;
    /// <summary>
    /// Labels for the four element point counts, in earth, water, fire, wind order. Their parsed
    /// values are the working state read by the slider rules, the adjust button and resetIcon.
    /// </summary>
    private TextMeshProUGUI[] crystalChangeText;
    /// <summary>
    /// Element sliders in the same earth, water, fire, wind order as crystalChangeText, so the same
    /// index refers to one element in both arrays.
    /// </summary>
    private Slider[] crystalChangeSlider;
    /// <summary>
    /// Main attribute rows, in the same order as the attrList array built in RefreshUi. Index i
    /// pairs one row with one server field.
    /// </summary>
    private Com_AttrInStore[] AttributesObj;
    /// <summary>
    /// Amount labels in the adjust confirmation window, in earth, water, fire, wind order. This
    /// matches the argument order of the adjust request.
    /// </summary>
    private TextMeshProUGUI[] changeText;
    /// <summary>
    /// Left column of the attribute view overlay, filled from AttributesObj index by index in
    /// ShowViewAttr.
    /// </summary>
    private Com_AttrInStore[] viewLeft;
    /// <summary>
    /// Right column of the attribute view overlay, holding the totals rolled by RestSimulation.
    /// </summary>
    private Com_AttrInStore[] viewRight;
    /// <summary>
    /// Reusable rows for ShowNext, keyed by row position. It grows to the largest attribute count
    /// shown and is only emptied in OnDestroy.
    /// </summary>
    private Dictionary<int, Com_CrystalShowAttr> attrTextDict;
    /// <summary>
    /// Overlay to open when a configuration reply arrives: -1 for none, 0 for the attribute view, 1
    /// for the next-level view.
    /// </summary>
    private int openType = -1;
    /// <summary>
    /// Counts of the low, middle and high experience items from the last crystal data reply.
    /// ClickExpItem and the add-exp button index it as 0, 1 and 2.
    /// </summary>
    private List<int> expItemList;
    /// <summary>
    /// Per-level configuration, null until the first configuration reply. ShowNext reads the entry
    /// at the current level, and RestSimulation reads the entries below it.
    /// </summary>
    private List<Proto_Crystal_Conf> resetConfig;
    private int crystalLevel = 0;
    /// <summary>
    /// Crystal id taken from each reply and sent with every request, so requests follow whichever
    /// crystal was rendered last.
    /// </summary>
    private string m_Uid;
    /// <summary>
    /// Reply handed to Open(object), rendered once in OnShow.
    /// </summary>
    private Proto_SC_Crystal m_Crystal;
    /// <summary>
    /// Handle returned by RoleManager's event subscription, kept so OnDestroy can remove exactly
    /// this listener.
    /// </summary>
    private MEventHandle m_EventHandle;
    /// <summary>
    /// Passes layer and repel settings to UIPanel and sets customRepelGroupId. How these values are
    /// applied is decided in UIPanel.
    /// </summary>
    public CrystalPanel() : base(EUILayer.Normal,EUIRepelType.PanelAndBackground,EUIRepelType.PanelAndBackground,0)
    {
        this.customRepelGroupId = 511;
    }

    /// <summary>
    /// Stores the payload before calling Open, so OnShow, which renders m_Crystal, can find it. The
    /// argument must be a Proto_SC_Crystal, or the cast throws InvalidCastException.
    /// </summary>
    public void Open(object _obj)
    {
        m_Crystal = (Proto_SC_Crystal)_obj;
        Open();
    }

    /// <summary>
    /// Init must run before RefreshUi, because RefreshUi indexes the slider, label and attribute
    /// arrays that Init builds.
    /// </summary>
    protected override void OnShow()
    {
        m_Txt_Title.text = "水晶改造";
        Init();
        RefreshUi(m_Crystal);
        // OnChangeUid is registered as m_Com_Mulit's callback, so choosing another entry there
        // asks RoleManager to open crystal data for that uid.
        m_Com_Mulit.Init(OnChangeUid,"",true);
    }

    private void OnChangeUid(string uid)
    {
        Manager<RoleManager>.Instance.OpenCrystal(uid);
    }

    /// <summary>
    /// Releases what Init and ShowNext built and returns the fields to their declared start values,
    /// so the next show starts from scratch.
    /// </summary>
    protected override void OnDestroy()
    {
        // Unsubscribing first keeps late CRYSTAL events from reaching RefreshUi after the arrays
        // below are nulled.
        Manager<RoleManager>.Instance.OnEvent.Remove(m_EventHandle);
        m_EventHandle = null;
        neednum = 0;
        resetCost = 0;
        changeFlag = false;

        crystalChangeText = null;
        crystalChangeSlider = null;
        AttributesObj = null;
        changeText = null;
        viewLeft = null;
        viewRight = null;
        expItemList?.Clear();
        expItemList = null;
        resetConfig?.Clear();
        resetConfig = null;
        openType = -1;
        crystalLevel = 0;
        m_Crystal = null;
        // Rows cloned by ShowNext are cleared one by one before the dictionary is dropped.
        foreach (var com in attrTextDict.Values)
        {
            com.ClearGeneralObjects();
        }
        attrTextDict.Clear();
        attrTextDict = null;
    }

    /// <summary>
    /// Runs on each OnShow. It subscribes to RoleManager events, builds the index-aligned arrays,
    /// and attaches the button, slider and item handlers that turn clicks into SendCrystal
    /// requests.
    /// </summary>
    private void Init()
    {
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Background.onClick.AddListener(Close);
        // The handle is stored so OnDestroy can remove this subscription.
        m_EventHandle = Manager<RoleManager>.Instance.OnEvent.Add(OnEvent);
        crystalChangeText = new TextMeshProUGUI[] { m_Txt_attrNumEarth, m_Txt_attrNumWater, m_Txt_attrNumFire, m_Txt_attrNumWind };
        crystalChangeSlider = new Slider[] { m_USld_Earth, m_USld_Water, m_USld_Fire, m_USld_Wind };
        AttributesObj = new Com_AttrInStore[] { m_Com_AttrAttack, m_Com_AttrDef, m_Com_AttrQuick, m_Com_AttrMagic, m_Com_AttrSleep, 
            m_Com_AttrConfusion, m_Com_AttrStone, m_Com_AttrAmnesia,m_Com_AttrPoison,m_Com_AttrDrunk,m_Com_AttrCritical,m_Com_AttrCounter,
            m_Com_AttrAvoid,m_Com_AttrHitrate,m_Com_AttrHp,m_Com_AttrMp,m_Com_AttrMogong,m_Com_AttrHuiFu};
        // Built from the m_Txt_Money labels of the four confirm-window widgets, listed earth first
        // to line up with crystalChangeText, even though the fields are declared water first.
        changeText = new TextMeshProUGUI[] { m_Com_M_Earth.m_Txt_Money, m_Com_M_Water.m_Txt_Money, m_Com_M_Fire.m_Txt_Money, m_Com_M_Wind.m_Txt_Money };
        viewLeft = new Com_AttrInStore[] { m_Com_LeftAttack, m_Com_LeftDef, m_Com_LeftQuick, m_Com_LeftMagic, m_Com_LeftSleep, 
            m_Com_LeftConfusion, m_Com_LeftStone, m_Com_LeftAmnesia,m_Com_LeftPoison,m_Com_LeftDrunk,m_Com_LeftCritical,m_Com_LeftCounter,
            m_Com_LeftAvoid,m_Com_LeftHitrate,m_Com_LeftHp,m_Com_LeftMp,m_Com_LeftMogong,m_Com_LeftHuiFu };
        viewRight = new Com_AttrInStore[] { m_Com_RightAttack, m_Com_RightDef, m_Com_RightQuick, m_Com_RightMagic, m_Com_RightSleep, 
            m_Com_RightAmnesia,m_Com_RightConfusion, m_Com_RightStone, m_Com_RightPoison,m_Com_RightDrunk,m_Com_RightCritical,m_Com_RightCounter,
            m_Com_RightAvoid,m_Com_RightHitrate,m_Com_RightHp,m_Com_RightMp,m_Com_RightMogong,m_Com_RightHuiFu };
        // Starts empty on each show, because ShowNext clones rows into it lazily.
        attrTextDict = new Dictionary<int, Com_CrystalShowAttr>();
        expItemList = new List<int>();

        // The injection, repair, reset and add-exp requests send zeros in the four element slots.
        // Only the adjust request fills them.
        m_Btn_Inject.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendCrystal("注入碎片",m_Uid,0,0,0,0);
        });

        // Confirms an element adjustment with the amounts shown in the confirm window, then hides
        // that window.
        m_Btn_ChangeSure.onClick.AddListener(() =>
        {
            // Turns the shown amounts back into points. For example, with neednum 5, an earth
            // amount of "30" sends 6. The values are sent in earth, water, fire, wind order.
            Manager<RoleManager>.Instance.SendCrystal("调整属性", m_Uid,int.Parse(changeText[0].text) / neednum, int.Parse(changeText[1].text) / neednum,
                  int.Parse(changeText[2].text) / neednum, int.Parse(changeText[3].text) / neednum);
            m_Obj_changeWin.SetActive(false);
        });
        m_Btn_ChangeAttr.onClick.AddListener(() =>
        {
            // The adjustment is allowed only when the four points sum to exactly 10. For example,
            // earth 6 and water 4 passes, while earth 6 and water 3 shows the tip and stops.
            if (int.Parse(crystalChangeText[0].text) + int.Parse(crystalChangeText[1].text) + int.Parse(crystalChangeText[2].text) + int.Parse(crystalChangeText[3].text) != 10)
            {
                Manager<NotifyManager>.Instance.Tip("请分配所有元素属性",false);
                return;
            }
            m_Obj_changeWin.SetActive(true);
            // Fills the confirm window with the units each element needs. For example, earth 6
            // with neednum 5 shows 30.
            changeText[0].text = (int.Parse(crystalChangeText[0].text) * neednum).ToString();
            changeText[1].text = (int.Parse(crystalChangeText[1].text) * neednum).ToString();
            changeText[2].text = (int.Parse(crystalChangeText[2].text) * neednum).ToString();
            changeText[3].text = (int.Parse(crystalChangeText[3].text) * neednum).ToString();
        });
        m_Btn_addDurable.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendCrystal("修复耐久", m_Uid,0, 0, 0, 0);
        });

        // Each slider gets its own listener. Copying i into index gives every closure a separate
        // value; a closure over i itself would read the shared loop variable, which ends at 4.
        for (int i = 0; i < crystalChangeSlider.Length; i++)
        {
            int index = i;
            crystalChangeSlider[i].onValueChanged.AddListener((arg0) =>
            {
                // Setting Slider.value from code raises onValueChanged, so this guard is what
                // keeps RefreshUi's writes out of the rules below.
                if (changeFlag)
                {
                    return;
                }
                // The slider's float value is truncated to whole points.
                int val = (int)arg0;
                switch (index)
                {
                    // Earth rules: earth cannot sit beside fire, and it is refused if water and
                    // wind are both set. Otherwise the one partner present is lowered so the pair
                    // totals at most 10. For example, with water at 7, dragging earth to 5 lowers
                    // water to 5.
                    case 0:
                        if (int.Parse(crystalChangeText[2].text) > 0 || (int.Parse(crystalChangeText[1].text) > 0 && int.Parse(crystalChangeText[3].text) > 0))
                        {
                            val = 0;
                        }
                        else if (int.Parse(crystalChangeText[1].text) + val > 10)
                        {
                            // Setting the partner slider from code also fires that slider's own
                            // listener, which runs its element's rules with the lowered value.
                            crystalChangeSlider[1].value = 10 - val;
                            crystalChangeText[1].text = crystalChangeSlider[1].value.ToString();
                        }
                        else if (int.Parse(crystalChangeText[3].text) + val > 10)
                        {
                            crystalChangeSlider[3].value = 10 - val;
                            crystalChangeText[3].text = crystalChangeSlider[3].value.ToString();
                        }
                        break;
                    // Water rules mirror earth: water cannot sit beside wind, it is refused when
                    // earth and fire are both set, and earth or fire is lowered to keep the pair
                    // within 10.
                    case 1:
                        if (int.Parse(crystalChangeText[3].text) > 0 || (int.Parse(crystalChangeText[0].text) > 0 && int.Parse(crystalChangeText[2].text) > 0))
                        {
                            val = 0;
                        }
                        else if (int.Parse(crystalChangeText[0].text) + val > 10)
                        {
                            crystalChangeSlider[0].value = 10 - val;
                            crystalChangeText[0].text = crystalChangeSlider[0].value.ToString();
                        }
                        else if (int.Parse(crystalChangeText[2].text) + val > 10)
                        {
                            crystalChangeSlider[2].value = 10 - val;
                            crystalChangeText[2].text = crystalChangeSlider[2].value.ToString();
                        }
                        break;
                    // Fire rules: fire cannot sit beside earth, it is refused when water and wind
                    // are both set, and water or wind is lowered to keep the pair within 10.
                    case 2:
                        if (int.Parse(crystalChangeText[0].text) > 0 || (int.Parse(crystalChangeText[1].text) > 0 && int.Parse(crystalChangeText[3].text) > 0))
                        {
                            val = 0;
                        }
                        else if (int.Parse(crystalChangeText[1].text) + val > 10)
                        {
                            crystalChangeSlider[1].value = 10 - val;
                            crystalChangeText[1].text = crystalChangeSlider[1].value.ToString();
                        }
                        else if (int.Parse(crystalChangeText[3].text) + val > 10)
                        {
                            crystalChangeSlider[3].value = 10 - val;
                            crystalChangeText[3].text = crystalChangeSlider[3].value.ToString();
                        }
                        break;
                    // Wind rules: wind cannot sit beside water, it is refused when fire and earth
                    // are both set, and fire or earth is lowered to keep the pair within 10.
                    case 3:
                        if (int.Parse(crystalChangeText[1].text) > 0 || (int.Parse(crystalChangeText[0].text) > 0 && int.Parse(crystalChangeText[2].text) > 0))
                        {
                            val = 0;
                        }
                        else if (int.Parse(crystalChangeText[2].text) + val > 10)
                        {
                            crystalChangeSlider[2].value = 10 - val;
                            crystalChangeText[2].text = crystalChangeSlider[2].value.ToString();
                        }
                        else if (int.Parse(crystalChangeText[0].text) + val > 10)
                        {
                            crystalChangeSlider[0].value = 10 - val;
                            crystalChangeText[0].text = crystalChangeSlider[0].value.ToString();
                        }
                        break;
                    default:
                        break;
                }
                // Writes the result of the rules back to the label and slider. When val was forced
                // to 0, this snaps the dragged slider back. For example, with fire at 3, dragging
                // earth to 6 leaves earth at 0.
                crystalChangeText[index].text = val.ToString();
                crystalChangeSlider[index].value = val;
                // The item icon is picked again from the new element mix.
                resetIcon();
            });
        }
        // Asks the server to reset the crystal's attributes for the current uid.
        m_Btn_Reset.onClick.AddListener(() =>
        {
            Manager<RoleManager>.Instance.SendCrystal("重置属性", m_Uid,0, 0, 0, 0);
        });
        m_Btn_addExp.onClick.AddListener(() =>
        {
            // The request is refused locally when all three item counts from the last data reply
            // are zero.
            if (expItemList[0] == 0 && expItemList[1] == 0 && expItemList[2] == 0)
            {
                Manager<NotifyManager>.Instance.Tip("没有可以使用的经验道具",false);
                return;
            }
            Manager<RoleManager>.Instance.SendCrystal("增加经验", m_Uid,0, 0, 0, 0);
        });
        m_Btn_See.onClick.AddListener(() =>
        {
            // On the first click, this requests the configuration and sets openType to 0, so
            // RefreshUi opens the view when the reply arrives. Later clicks reuse the cached list
            // directly.
            if (resetConfig == null)
            {
                openType = 0;
                Manager<RoleManager>.Instance.SendCrystal("水晶配置", m_Uid,0, 0, 0, 0);
            }
            else
            {
                ShowViewAttr();
            }
        });
        // Only RestSimulation runs here. It reads resetConfig, which is already loaded whenever
        // the view overlay holding this button has been opened through ShowViewAttr.
        m_Btn_RestSimulation.onClick.AddListener(() =>
        {
            RestSimulation();
        });

        m_Btn_NextLevel.onClick.AddListener(() =>
        {
            // Level 10 is treated as the maximum. At that level only a tip is shown, and no
            // configuration request or ShowNext follows.
            if (crystalLevel == 10)
            {
                Manager<NotifyManager>.Instance.Tip("水晶已达到最大等级", false);
                return;
            }
            // Uses the same lazy load as the view button, but openType 1 routes the eventual reply
            // to ShowNext.
            if (resetConfig == null)
            {
                openType = 1;

                Manager<RoleManager>.Instance.SendCrystal("水晶配置", m_Uid,0, 0, 0, 0);
            }
            else
            {
                ShowNext();
            }
        });
        m_Btn_Describe.onClick.AddListener(() =>
        {
            m_Obj_Notice.gameObject.SetActive(true);
        });
        // Each experience item slot loads a fixed sprite id and routes clicks to ClickExpItem with
        // 0, 1 or 2, matching the expItemList order. The onClick delegate is assigned rather than
        // added, so each new show replaces the earlier handler.
        ExternalAbManager.LoadSpriteAsync(m_Com_ItemLow.m_Img_Icon, 496411);
        m_Com_ItemLow.Button.onClick = delegate (GameObject obj) {
            ClickExpItem(0);
        };
        ExternalAbManager.LoadSpriteAsync(m_Com_ItemMiddle.m_Img_Icon, 496369);
        m_Com_ItemMiddle.Button.onClick = delegate (GameObject obj) {
            ClickExpItem(1);
        };
        ExternalAbManager.LoadSpriteAsync(m_Com_ItemHigh.m_Img_Icon, 496371);
        m_Com_ItemHigh.Button.onClick = delegate (GameObject obj) {
            ClickExpItem(2);
        };
    }

    /// <summary>
    /// Only CRYSTAL events are handled. Their payload is cast to Proto_SC_Crystal and rendered, and
    /// other event types are ignored.
    /// </summary>
    private void OnEvent(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.CRYSTAL)
        {
            RefreshUi((Proto_SC_Crystal) _obj);
        }
    }

    /// <summary>
    /// Chooses the main item icon from which elements have non-zero points, checking earth, water,
    /// fire and wind in that order. The first non-zero element picks the branch, and a non-zero
    /// partner inside it selects a combined icon. For example, water 4 and fire 6 skips earth,
    /// enters the water branch, and finds fire, giving 27516, the same id the fire branch gives for
    /// fire with water.
    /// </summary>
    void resetIcon()
    {
        int earth = int.Parse(crystalChangeText[0].text);
        int water = int.Parse(crystalChangeText[1].text);
        int fire = int.Parse(crystalChangeText[2].text);
        int wind = int.Parse(crystalChangeText[3].text);
        // Stays 0 when all four counts are zero, which hides the icon below.
        int newIcon = 0;
        if (earth > 0)
        {
            if (water > 0)
            {
                newIcon = 27513;
            }
            else if (wind > 0)
            {
                newIcon = 27514;
            }
            else
            {
                newIcon = 27511;

            }
        }
        else if (water > 0)
        {
            if (earth > 0)
            {
                newIcon = 27513;
            }
            else if (fire > 0)
            {
                newIcon = 27516;
            }
            else
            {
                newIcon = 27510;
            }
        }else if (fire > 0)
        {
            if (water > 0)
            {
                newIcon = 27516;
            }
            else if (wind > 0)
            {
                newIcon = 27515;
            }
            else
            {
                newIcon = 27508;
            }

        } else if (wind > 0)
        {
            if (fire > 0)
            {
                newIcon = 27515;

            }else if (earth > 0)
            {
                newIcon = 27514;

            }
            else
            {
                newIcon = 27509;
            }
        }
        // The sprite is loaded into the main item widget's image, replacing whatever icon it
        // showed.
        UnityEngine.UI.Image newImage = m_Com_Item.m_Img_Icon;
        ExternalAbManager.LoadSpriteAsync(newImage,(uint)newIcon);
        newImage.SetNativeSize();
        // With no points assigned (newIcon 0), the image is hidden instead of showing a sprite.
        newImage.enabled = newIcon != 0 ;

    }

    /// <summary>
    /// Renders one server reply. m_Uid and the currency widget are updated for every reply type,
    /// and the rest depends on info.Type. Types listed with only a break are accepted and ignored
    /// here.
    /// </summary>
    private void RefreshUi(Proto_SC_Crystal info)
    {
        m_Uid = info.KUid;
        m_Currency.SetUid(m_Uid);
        switch (info.Type)
        {
            case "耐久增加道具再次获取":
                break;
            case "注入碎片":
                break;
            case "经验增加道具再次获取":
                break;
            case "水晶数据":
                // ExpItemNums is copied into a list for the click handlers. Both it and the item
                // labels below read entries 0 to 2, so the reply must carry at least three counts.
                expItemList = info.ExpItemNums.ToList();
                // neednum, resetCost and crystalLevel are kept for the adjust window, the level
                // cap, ShowNext and RestSimulation.
                neednum = info.CrystalData.Neednum;
                resetCost = info.CrystalData.ResetPoint;
                crystalLevel = info.CrystalData.Level;
                m_Com_Item.m_Txt_Num.text = crystalLevel.ToString() + "级";
                // The experience and durability bars receive the current value and the cap from
                // the reply.
                m_Com_exp.SetData(info.CrystalData.Exp,info.CrystalData.Nexpexp);
                m_Com_durable.SetData(info.CrystalData.Du,info.CrystalData.Dumax);
                float[] newSliderValue = new float[] { info.CrystalData.Earth, info.CrystalData.Water, info.CrystalData.Fire, info.CrystalData.Wind };
                // Slider writes are fenced by changeFlag so the slider rules do not rewrite
                // partner sliders while server values are loaded. The flag is cleared right after,
                // so later player moves go through the rules again.
                changeFlag = true;
                for (int i = 0; i < newSliderValue.Length; i++)
                {
                    crystalChangeSlider[i].value = newSliderValue[i];
                    crystalChangeText[i].text = newSliderValue[i].ToString();
                }
                changeFlag = false;
                int[] attrList = new int[] { info.CrystalData.Attack, info.CrystalData.Def, info.CrystalData.Quick, info.CrystalData.Magic,
                    info.CrystalData.Sleep, info.CrystalData.Confusion, info.CrystalData.Stone, info.CrystalData.Amnesia, info.CrystalData.Poison,
                    info.CrystalData.Drunk,info.CrystalData.Critical,info.CrystalData.Counter, info.CrystalData.Avoid, info.CrystalData.Hitrate,
                    info.CrystalData.Hp,info.CrystalData.Mp,info.CrystalData.Mogong,info.CrystalData.Recovery
                };
                // A row is hidden when its value is zero, and a positive value gets a "+". For
                // example, 12 shows "+12", -3 shows "-3", and 0 hides the row.
                for (int i = 0; i < attrList.Length; i++)
                {
                    AttributesObj[i].collector.gameObject.SetActive(attrList[i] != 0);
                    AttributesObj[i].m_Txt_attrNum.text = attrList[i] > 0 ? "+" + attrList[i].ToString() : attrList[i].ToString();
                }

                // Element stock amounts are shown under the sliders, separate from the point split
                // above.
                m_Com_MoneyWater.m_Txt_Money.text = info.CrystalData.Waternum.ToString();
                m_Com_MoneyFire.m_Txt_Money.text = info.CrystalData.Firenum.ToString();
                m_Com_MoneyEarth.m_Txt_Money.text = info.CrystalData.Earthnum.ToString();
                m_Com_MoneyWind.m_Txt_Money.text = info.CrystalData.Windnum.ToString();
                m_Com_ItemLow.m_Txt_Num.text = info.ExpItemNums[0].ToString();
                m_Com_ItemMiddle.m_Txt_Num.text = info.ExpItemNums[1].ToString();
                m_Com_ItemHigh.m_Txt_Num.text = info.ExpItemNums[2].ToString();
                // The icon is refreshed explicitly here, because the slider listeners that
                // normally call resetIcon were blocked by changeFlag.
                resetIcon();
                break;
            case "修复耐久数据":
                break;
            case "水晶配置":
                // Caches the configuration list. The openType left by the last view or next-level
                // click then decides which overlay opens.
                resetConfig = info.Conf.ToList();
                if (openType == 0)
                {
                    ShowViewAttr();
                }
                else if (openType == 1)
                {
                    ShowNext();
                }
                break;
            case "增加经验":
                break;
            case "属性调整":
                break;
            case "重置属性":
                break;
            case "重置配置属性":
                break;
            case "获取经验道具":
                // The item popup is shown only when the reply carries an item with UseFlag set.
                if (info.ExpItem != null && info.ExpItem.UseFlag)
                {
                    Manager<ItemManager>.Instance.ShowItem(info.ExpItem,Vector2.zero,new Vector2(0.5f,0.5f), new Vector2(0.5f, 0.5f));
                }
                break;
            case "使用经验道具":
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// index 0, 1 and 2 mean the low, middle and high slot. A zero count from the last data reply
    /// is refused with a tip before any request is sent.
    /// </summary>
    private void ClickExpItem(int index)
    {
        if (expItemList[index] == 0)
        {
            Manager<NotifyManager>.Instance.Tip("背包内没有该道具",false);
            return;
        }
        // With the toggle on, the item is used. With it off, the item is requested instead. Both
        // requests send index + 1, so the middle slot sends 2.
        if (m_Tog_useType.isOn)
        {
            Manager<RoleManager>.Instance.SendCrystal("使用经验道具",index+1,m_Uid);
            return;
        }
        Manager<RoleManager>.Instance.SendCrystal("获取经验道具", index + 1,m_Uid);
    }



    /// <summary>
    /// Copies each main row's visibility and text into the left column, so the overlay lists the
    /// current bonuses beside the simulated ones on the right.
    /// </summary>
    private void ShowViewAttr()
    {
        for (int i = 0; i < viewLeft.Length; i++)
        {
            viewLeft[i].collector.gameObject.SetActive(AttributesObj[i].collector.gameObject.activeSelf);
            viewLeft[i].m_Txt_attrNum.text = AttributesObj[i].m_Txt_attrNum.text;
        }
        m_Txt_ViewLevel.text = string.Format("Lv.{0}", crystalLevel);
        m_Obj_ViewAttr.SetActive(true);
    }

    /// <summary>
    /// Shows the attributes offered for the next level, using one pooled row per configured entry,
    /// then opens the overlay.
    /// </summary>
    private void ShowNext()
    {
        m_Txt_NowLevel.text = string.Format("Lv. {0}", crystalLevel);
        m_Txt_NextLevel.text = string.Format("Lv. {0}", crystalLevel + 1);

        // All pooled rows are hidden first, so rows left over from a level with more entries do
        // not stay visible.
        foreach (var item in attrTextDict.Values)
        {
            item.collector.gameObject.SetActive(false);
        }
        // The configuration index equals the current level. For example, at level 3,
        // resetConfig[3] is shown as "Lv. 3" to "Lv. 4".
        Proto_Crystal_Conf nextConfig = resetConfig[crystalLevel];
        for (int i = 0; i < nextConfig.AttrList.Count; i++)
        {
            Com_CrystalShowAttr item = new Com_CrystalShowAttr();
            // The row at this position is reused if it exists. Otherwise the template widget is
            // cloned under the scroll content and cached by position. The wrapper created just
            // above is kept only in the clone case.
            if(attrTextDict.ContainsKey(i))
            {
                item = attrTextDict[i];
            }
            else
            {
                GameObject gameObj = GameObject.Instantiate(m_Com_CrystalShowAttr.collector.gameObject, m_URollv_AttrList.content);
                item.InitGeneralObjects(gameObj);
                attrTextDict.Add(i,item);
            }
            Proto_Crystal_Attr infoAttr = nextConfig.AttrList[i];
            // ShowAttr receives the configured attribute together with its row position.
            item.ShowAttr(infoAttr,i);
            item.collector.gameObject.SetActive(true);
        }

        m_Obj_NextLevel.SetActive(true);
    }

    /// <summary>
    /// Rolls a local preview of a full reroll. For each level from 0 up to crystalLevel - 1, it
    /// picks one attribute set at random from that level's entries, rolls every value in the set,
    /// and adds it to the right column totals.
    /// </summary>
    private void RestSimulation()
    {
        // The right column is hidden and zeroed first, so each click starts its totals from 0.
        for (int i = 0; i < viewRight.Length; i++)
        {
            viewRight[i].collector.gameObject.SetActive(false);
            viewRight[i].m_Txt_attrNum.text = "0";
        }
        // One Random instance serves the whole roll, both for choosing sets and for their values.
        System.Random ran = new System.Random();
        for (int i = 0; i < crystalLevel; i++)
        {
            var attrList = resetConfig[i].AttrList;
            Proto_Crystal_Attr randomAttr = null;
            // A level with no entries adds nothing.
            if (attrList.Count > 0)
            {
                int index = ran.Next(0, attrList.Count);
                randomAttr = attrList[index];
            }
            if (randomAttr != null)
            {
                for (int j = 0; j < randomAttr.Attr.Count; j++)
                {
                    Proto_Crystal_One one = randomAttr.Attr[j];
                    if (one != null)
                    {
                        // Random.Next excludes its upper bound, so the + 1 makes Max reachable.
                        // For example, Min 2 and Max 5 rolls 2 to 5.
                        int newVal = ran.Next(one.Min, one.Max + 1);
                        // The type is matched by its exact string, and unmatched types are
                        // skipped. Each case adds the roll to the row's current text and shows the
                        // row, so the same type rolled at several levels accumulates. For example,
                        // 3 then 4 shows 7.
                        switch (one.Type)
                        {
                            case "攻":
                                int val = m_Com_RightAttack.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightAttack.m_Txt_attrNum.text = (newVal + val).ToString();
                                m_Com_RightAttack.collector.gameObject.SetActive(true);
                                break;
                            case "防":
                                int val1 = m_Com_RightDef.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightDef.m_Txt_attrNum.text = (newVal + val1).ToString();
                                m_Com_RightDef.collector.gameObject.SetActive(true);
                                break;
                            case "敏":
                                int val2 = m_Com_RightQuick.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightQuick.m_Txt_attrNum.text = (newVal + val2).ToString();
                                m_Com_RightQuick.collector.gameObject.SetActive(true);
                                break;
                            case "精神":
                                int val3 = m_Com_RightMagic.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightMagic.m_Txt_attrNum.text = (newVal + val3).ToString();
                                m_Com_RightMagic.collector.gameObject.SetActive(true);
                                break;
                            case "睡耐":
                                int val4 = m_Com_RightSleep.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightSleep.m_Txt_attrNum.text = (newVal + val4).ToString();
                                m_Com_RightSleep.collector.gameObject.SetActive(true);
                                break;
                            case "混耐":
                                int val5 = m_Com_RightConfusion.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightConfusion.m_Txt_attrNum.text = (newVal + val5).ToString();
                                m_Com_RightConfusion.collector.gameObject.SetActive(true);
                                break;
                            case "石耐":
                                int val6 = m_Com_RightStone.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightStone.m_Txt_attrNum.text = (newVal + val6).ToString();
                                m_Com_RightStone.collector.gameObject.SetActive(true);
                                break;
                            case "忘耐":
                                int val7 = m_Com_RightAmnesia.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightAmnesia.m_Txt_attrNum.text = (newVal + val7).ToString();
                                m_Com_RightAmnesia.collector.gameObject.SetActive(true);
                                break;
                            case "毒耐":
                                int val8 = m_Com_RightPoison.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightPoison.m_Txt_attrNum.text = (newVal + val8).ToString();
                                m_Com_RightPoison.collector.gameObject.SetActive(true);
                                break;
                            case "酒耐":
                                int val9 = m_Com_RightDrunk.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightDrunk.m_Txt_attrNum.text = (newVal + val9).ToString();
                                m_Com_RightDrunk.collector.gameObject.SetActive(true);
                                break;
                            case "必杀":
                                int val10 = m_Com_RightCritical.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightCritical.m_Txt_attrNum.text = (newVal + val10).ToString();
                                m_Com_RightCritical.collector.gameObject.SetActive(true);
                                break;
                            case "反击":
                                int val11 = m_Com_RightCounter.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightCounter.m_Txt_attrNum.text = (newVal + val11).ToString();
                                m_Com_RightCounter.collector.gameObject.SetActive(true);
                                break;
                            case "闪避":
                                int val12 = m_Com_RightAvoid.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightAvoid.m_Txt_attrNum.text = (newVal + val12).ToString();
                                m_Com_RightAvoid.collector.gameObject.SetActive(true);
                                break;
                            case "命中":
                                int val13 = m_Com_RightHitrate.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightHitrate.m_Txt_attrNum.text = (newVal + val13).ToString();
                                m_Com_RightHitrate.collector.gameObject.SetActive(true);
                                break;
                            case "HP":
                                int val14 = m_Com_RightHp.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightHp.m_Txt_attrNum.text = (newVal + val14).ToString();
                                m_Com_RightHp.collector.gameObject.SetActive(true);
                                break;
                            case "MP":
                                int val15 = m_Com_RightMp.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightMp.m_Txt_attrNum.text = (newVal + val15).ToString();
                                m_Com_RightMp.collector.gameObject.SetActive(true);
                                break;
                            case "魔攻":
                                int val16 = m_Com_RightMogong.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightMogong.m_Txt_attrNum.text = (newVal + val16).ToString();
                                m_Com_RightMogong.collector.gameObject.SetActive(true);
                                break;
                            case "回复":
                                int val17 = m_Com_RightHuiFu.m_Txt_attrNum.text.ToInt(0);
                                m_Com_RightHuiFu.m_Txt_attrNum.text = (newVal + val17).ToString();
                                m_Com_RightHuiFu.collector.gameObject.SetActive(true);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The attribute view overlay is hidden first if it is open, then the panel itself closes.
    /// </summary>
    public void HideMe()
    {
        if (m_Obj_ViewAttr.activeSelf)
        {
            m_Obj_ViewAttr.SetActive(false);
        }
        Close();
    }
}
