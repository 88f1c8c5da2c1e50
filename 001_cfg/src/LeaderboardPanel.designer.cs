using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SuperScrollView;
#pragma warning disable IDE0051 // 删除未使用的私有成员

/// <summary>
///  排行榜界面
/// </summary>
public partial class LeaderboardPanel: UIPanel, IUIGeneral
{
    /// <summary>
    /// Asset path of the panel prefab; GetResPath hands it to whatever loads the panel.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/leaderboardpanel/leaderboardpanel.prefab";
    
    public ReferenceCollector collector;
    /// <summary>
    ///  背景
    /// </summary>
    public Button m_Btn_Background;
    /// <summary>
    ///  标题
    /// </summary>
    public TextMeshProUGUI m_Txt_Title;
    /// <summary>
    ///  第一大类按钮
    /// </summary>
    public Com_PageToggle m_Com_PageButtonPrefab;
    /// <summary>
    ///  第二大类按钮
    /// </summary>
    public Com_PageSecondBtn m_Com_PageSecondBtn;
    /// <summary>
    ///  左侧按钮列表
    /// </summary>
    public ScrollRect m_URollv_LeftScrollView;
    /// <summary>
    ///  声望榜单窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_FameWin;
    /// <summary>
    ///  声望排行榜列表窗口
    /// </summary>
    public LoopGridScroll m_GRoll_FameScrollView;
    /// <summary>
    ///  排行榜列表框预制体
    /// </summary>
    public Com_RankListPrefab m_Com_FameRankListPrefab;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_FameEmpty;
    /// <summary>
    ///  等级排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_LevelWin;
    /// <summary>
    ///  等级排行榜列表窗口
    /// </summary>
    public LoopGridScroll m_GRoll_LevelScrollView;
    /// <summary>
    ///  排行榜列表框预制体
    /// </summary>
    public Com_RankListPrefab m_Com_LevelRankListPrefab;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_LevelEmpty;
    /// <summary>
    ///  魔石排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_MagicStoneWin;
    /// <summary>
    ///  魔石排行榜列表窗口
    /// </summary>
    public LoopGridScroll m_GRoll_MagicStoneScrollView;
    /// <summary>
    ///  排行榜列表框预制体
    /// </summary>
    public Com_RankListPrefab m_Com_MagicStoneRankListPrefab;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_MagicStoneEmpty;
    /// <summary>
    ///  魔力排行榜上面规则文本
    /// </summary>
    public TextMeshProUGUI m_Txt_DropRule;
    /// <summary>
    ///  战力榜单窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_BattleTopWin;
    /// <summary>
    ///  战力排行榜列表窗口
    /// </summary>
    public ScrollRect m_URollv_BattleTopScrollview;
    /// <summary>
    ///  排行榜列表框预制体
    /// </summary>
    public Com_RankListPrefab m_Com_BattleTopRankListPrefab;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_BattleTopEmpty;
    /// <summary>
    ///  宠物排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_PetWin;
    /// <summary>
    ///  宠物排行榜类型列表窗口
    /// </summary>
    public ScrollRect m_URollv_PetScrollView;
    /// <summary>
    ///  宠物头像
    /// </summary>
    public Com_PetHead m_Com_PetHead;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_PetEmpty;
    /// <summary>
    ///  宠物排行榜宠物名字列表窗口
    /// </summary>
    public ScrollRect m_URollv_PetRankingScrollView;
    /// <summary>
    ///  宠物排行名字列表
    /// </summary>
    public Com_PetRankingTemplate m_Com_PetRankingTemplate;
    /// <summary>
    ///  提交宠物
    /// </summary>
    public CustomButton m_Btn_SubmitPet;
    /// <summary>
    ///  加成窗口
    /// </summary>
    public GameObject m_Obj_AttributeBounsWin;
    /// <summary>
    ///  加成窗口关闭按钮
    /// </summary>
    public Button m_Btn_CloseAttributeBounsWin;
    /// <summary>
    ///  加成窗口标题
    /// </summary>
    public TextMeshProUGUI m_Txt_AttributeBounsTitle;
    /// <summary>
    ///  加成窗口详细信息
    /// </summary>
    public TextMeshProUGUI m_Txt_AttributeBounsDetail;
    /// <summary>
    ///  家族排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_FamilyWIn;
    /// <summary>
    ///  家族排行榜列表框预制体
    /// </summary>
    public GameObject m_Obj_FamilyListPrefab;
    /// <summary>
    ///  家族排行榜列表未上榜图片
    /// </summary>
    public Image m_Img_FamilyRankingImage;
    /// <summary>
    ///  家族排行榜展示窗口
    /// </summary>
    public ScrollRect m_URollv_FamilyScrollView;
    /// <summary>
    ///  百人排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_BairenWin;
    /// <summary>
    ///  百人排行榜列表框预制体
    /// </summary>
    public GameObject m_Obj_BairenListPrefab;
    /// <summary>
    ///  百人排行榜列表未上榜图片
    /// </summary>
    public Image m_Img_BairenRankingImage;
    /// <summary>
    ///  百人排行榜展示窗口
    /// </summary>
    public ScrollRect m_URollv_BairenScrollView;
    /// <summary>
    ///  封印数排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_SealWin;
    /// <summary>
    ///  封印排行榜列表窗口
    /// </summary>
    public LoopGridScroll m_GRoll_SealScrollView;
    /// <summary>
    ///  排行榜列表框预制体
    /// </summary>
    public Com_RankListPrefab m_Com_SealRankListPrefab;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_SealEmpty;
    /// <summary>
    ///  杀敌数排行榜窗口（关闭界面时隐藏）
    /// </summary>
    public GameObject m_Obj_KillWin;
    /// <summary>
    ///  杀敌数排行榜列表窗口
    /// </summary>
    public LoopGridScroll m_GRoll_KillScrollView;
    /// <summary>
    ///  排行榜列表框预制体
    /// </summary>
    public Com_RankListPrefab m_Com_KillRankListPrefab;
    /// <summary>
    ///  空界面
    /// </summary>
    public GameObject m_Obj_KillEmpty;
    /// <summary>
    ///  关闭按钮
    /// </summary>
    public CustomButton m_Btn_Close;
    /// <summary>
    ///  一级标签
    /// </summary>
    public GameObject m_Obj_TabList;
    /// <summary>
    ///  声望标签
    /// </summary>
    public CustomToggle m_Tog_Tab_1;
    /// <summary>
    ///  家族标签
    /// </summary>
    public CustomToggle m_Tog_Tab_2;
    /// <summary>
    ///  等级标签
    /// </summary>
    public CustomToggle m_Tog_Tab_3;
    /// <summary>
    ///  宠物标签
    /// </summary>
    public CustomToggle m_Tog_Tab_4;
    /// <summary>
    ///  百人擂台排行标签
    /// </summary>
    public CustomToggle m_Tog_Tab_5;
    /// <summary>
    ///  币种显示
    /// </summary>
    public Com_Mulit m_Com_Mulit;
    /// <summary>
    ///  切页面时显示的图标
    /// </summary>
    public GameObject m_Obj_Default;
    /// <summary>
    ///  货币
    /// </summary>
    public Com_Currency m_Currency;
    /// <summary>
    /// Returns the constant prefab path, so the panel always loads the same asset.
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }
    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every field stays unset.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }
    /// <summary>
    /// Binds fields by slot in the collector's ReferenceMap (0 to 58). The slot order must match
    /// the prefab's collector list exactly. Inserting or moving an entry shifts every later field.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        // The collector is kept so ClearGeneralObjects can drop it and the panel can reach its
        // root object.
        this.collector = collector;
        var objs = collector.ReferenceMap;
        // An "as" cast yields null instead of throwing when a slot holds the wrong type, so a
        // misordered prefab only fails later, where the field is used.
        m_Btn_Background = objs[0] as Button;
        m_Txt_Title = objs[1] as TextMeshProUGUI;
        // Nested components get a fresh wrapper each time and are bound to the ExportUI stored in
        // their slot.
        m_Com_PageButtonPrefab = new Com_PageToggle();
        m_Com_PageButtonPrefab.InitGeneralObjects((objs[2] as ExportUI));
        m_Com_PageSecondBtn = new Com_PageSecondBtn();
        m_Com_PageSecondBtn.InitGeneralObjects((objs[3] as ExportUI));
        m_URollv_LeftScrollView = objs[4] as ScrollRect;
        m_Obj_FameWin = objs[5] as GameObject;
        m_GRoll_FameScrollView = objs[6] as LoopGridScroll;
        // Each ranking tab has its own row-template wrapper, even though they share one type.
        m_Com_FameRankListPrefab = new Com_RankListPrefab();
        m_Com_FameRankListPrefab.InitGeneralObjects((objs[7] as ExportUI));
        m_Obj_FameEmpty = objs[8] as GameObject;
        m_Obj_LevelWin = objs[9] as GameObject;
        m_GRoll_LevelScrollView = objs[10] as LoopGridScroll;
        m_Com_LevelRankListPrefab = new Com_RankListPrefab();
        m_Com_LevelRankListPrefab.InitGeneralObjects((objs[11] as ExportUI));
        m_Obj_LevelEmpty = objs[12] as GameObject;
        m_Obj_MagicStoneWin = objs[13] as GameObject;
        m_GRoll_MagicStoneScrollView = objs[14] as LoopGridScroll;
        m_Com_MagicStoneRankListPrefab = new Com_RankListPrefab();
        m_Com_MagicStoneRankListPrefab.InitGeneralObjects((objs[15] as ExportUI));
        m_Obj_MagicStoneEmpty = objs[16] as GameObject;
        m_Txt_DropRule = objs[17] as TextMeshProUGUI;
        m_Obj_BattleTopWin = objs[18] as GameObject;
        m_URollv_BattleTopScrollview = objs[19] as ScrollRect;
        m_Com_BattleTopRankListPrefab = new Com_RankListPrefab();
        m_Com_BattleTopRankListPrefab.InitGeneralObjects((objs[20] as ExportUI));
        m_Obj_BattleTopEmpty = objs[21] as GameObject;
        m_Obj_PetWin = objs[22] as GameObject;
        m_URollv_PetScrollView = objs[23] as ScrollRect;
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects((objs[24] as ExportUI));
        m_Obj_PetEmpty = objs[25] as GameObject;
        m_URollv_PetRankingScrollView = objs[26] as ScrollRect;
        m_Com_PetRankingTemplate = new Com_PetRankingTemplate();
        m_Com_PetRankingTemplate.InitGeneralObjects((objs[27] as ExportUI));
        m_Btn_SubmitPet = objs[28] as CustomButton;
        m_Obj_AttributeBounsWin = objs[29] as GameObject;
        m_Btn_CloseAttributeBounsWin = objs[30] as Button;
        m_Txt_AttributeBounsTitle = objs[31] as TextMeshProUGUI;
        m_Txt_AttributeBounsDetail = objs[32] as TextMeshProUGUI;
        m_Obj_FamilyWIn = objs[33] as GameObject;
        m_Obj_FamilyListPrefab = objs[34] as GameObject;
        m_Img_FamilyRankingImage = objs[35] as Image;
        m_URollv_FamilyScrollView = objs[36] as ScrollRect;
        m_Obj_BairenWin = objs[37] as GameObject;
        m_Obj_BairenListPrefab = objs[38] as GameObject;
        m_Img_BairenRankingImage = objs[39] as Image;
        m_URollv_BairenScrollView = objs[40] as ScrollRect;
        m_Obj_SealWin = objs[41] as GameObject;
        m_GRoll_SealScrollView = objs[42] as LoopGridScroll;
        m_Com_SealRankListPrefab = new Com_RankListPrefab();
        m_Com_SealRankListPrefab.InitGeneralObjects((objs[43] as ExportUI));
        m_Obj_SealEmpty = objs[44] as GameObject;
        m_Obj_KillWin = objs[45] as GameObject;
        m_GRoll_KillScrollView = objs[46] as LoopGridScroll;
        m_Com_KillRankListPrefab = new Com_RankListPrefab();
        m_Com_KillRankListPrefab.InitGeneralObjects((objs[47] as ExportUI));
        m_Obj_KillEmpty = objs[48] as GameObject;
        // Slots 49 to 58 come after every ranking window, so new windows must be inserted before
        // them or these indices move.
        m_Btn_Close = objs[49] as CustomButton;
        m_Obj_TabList = objs[50] as GameObject;
        m_Tog_Tab_1 = objs[51] as CustomToggle;
        m_Tog_Tab_2 = objs[52] as CustomToggle;
        m_Tog_Tab_3 = objs[53] as CustomToggle;
        m_Tog_Tab_4 = objs[54] as CustomToggle;
        m_Tog_Tab_5 = objs[55] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects((objs[56] as ExportUI));
        m_Obj_Default = objs[57] as GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects((objs[58] as ExportUI));
    }
    /// <summary>
    /// Nested wrappers are cleared before their references are dropped. This must run only after
    /// InitGeneralObjects, because the nested fields are dereferenced without a null check.
    /// </summary>
    public void ClearGeneralObjects()
    {
        // Dropping the collector means the panel must be bound again before any field is used.
        this.collector = null;
        m_Btn_Background = null;
        m_Txt_Title = null;
        m_Com_PageButtonPrefab.ClearGeneralObjects();
        m_Com_PageButtonPrefab = null;
        m_Com_PageSecondBtn.ClearGeneralObjects();
        m_Com_PageSecondBtn = null;
        m_URollv_LeftScrollView = null;
        m_Obj_FameWin = null;
        m_GRoll_FameScrollView = null;
        m_Com_FameRankListPrefab.ClearGeneralObjects();
        m_Com_FameRankListPrefab = null;
        m_Obj_FameEmpty = null;
        m_Obj_LevelWin = null;
        m_GRoll_LevelScrollView = null;
        m_Com_LevelRankListPrefab.ClearGeneralObjects();
        m_Com_LevelRankListPrefab = null;
        m_Obj_LevelEmpty = null;
        m_Obj_MagicStoneWin = null;
        m_GRoll_MagicStoneScrollView = null;
        m_Com_MagicStoneRankListPrefab.ClearGeneralObjects();
        m_Com_MagicStoneRankListPrefab = null;
        m_Obj_MagicStoneEmpty = null;
        m_Txt_DropRule = null;
        m_Obj_BattleTopWin = null;
        m_URollv_BattleTopScrollview = null;
        m_Com_BattleTopRankListPrefab.ClearGeneralObjects();
        m_Com_BattleTopRankListPrefab = null;
        m_Obj_BattleTopEmpty = null;
        m_Obj_PetWin = null;
        m_URollv_PetScrollView = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Obj_PetEmpty = null;
        m_URollv_PetRankingScrollView = null;
        m_Com_PetRankingTemplate.ClearGeneralObjects();
        m_Com_PetRankingTemplate = null;
        m_Btn_SubmitPet = null;
        m_Obj_AttributeBounsWin = null;
        m_Btn_CloseAttributeBounsWin = null;
        m_Txt_AttributeBounsTitle = null;
        m_Txt_AttributeBounsDetail = null;
        m_Obj_FamilyWIn = null;
        m_Obj_FamilyListPrefab = null;
        m_Img_FamilyRankingImage = null;
        m_URollv_FamilyScrollView = null;
        m_Obj_BairenWin = null;
        m_Obj_BairenListPrefab = null;
        m_Img_BairenRankingImage = null;
        m_URollv_BairenScrollView = null;
        m_Obj_SealWin = null;
        m_GRoll_SealScrollView = null;
        m_Com_SealRankListPrefab.ClearGeneralObjects();
        m_Com_SealRankListPrefab = null;
        m_Obj_SealEmpty = null;
        m_Obj_KillWin = null;
        m_GRoll_KillScrollView = null;
        m_Com_KillRankListPrefab.ClearGeneralObjects();
        m_Com_KillRankListPrefab = null;
        m_Obj_KillEmpty = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Tog_Tab_5 = null;
        // The currency and tab wrappers own their own bindings, so they get their own clear call.
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }
}
