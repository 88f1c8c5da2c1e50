/*
 * Binds the route-selection panel to its prefab. GetResPath gives the asset path to load,
 * InitGeneralObjects copies each entry of the prefab's ReferenceCollector into a typed field by
 * fixed position, and ClearGeneralObjects releases them. Nested components such as the server
 * slots are built as new objects and initialised from their own ExportUI entries, and each is
 * cleared before it is dropped. The logic half of this partial class reads these fields in OnShow,
 * so InitGeneralObjects has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Newtonsoft.Json;

/// <summary>
/// 由工具自动生成请勿手动修改
/// 这个类的修改会影响工具生成的代码。
/// 文件会在下次生成代码时覆盖。
/// </summary>
public partial class RouteSelectPanel: UIPanel, IUIGeneral
{
	/// <summary>
	/// Prefab asset path returned by GetResPath; it must match where the prefab lives in the
	/// project.
	/// </summary>
	public const string RESPATH = "assets/res/prefabs/ui/panels/routeselectpanel/routeselectpanel.prefab";
	public string GetResPath()
	{
		return RESPATH;
	}

	/// <summary>
	/// Entry point taking the instantiated prefab root; if it has no ReferenceCollector, nothing is
	/// bound and every field keeps its previous value.
	/// </summary>
	public void InitGeneralObjects(GameObject collectorObj)
	{
		// GetComponent returns null when the component is absent, which is the only case skipped.
		var ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
		if (ReferenceCollector != null)
		{
			InitGeneralObjects(ReferenceCollector);
		}
	}

	/// <summary>
	/// The collector whose ReferenceMap the fields were read from; kept until ClearGeneralObjects.
	/// </summary>
	public ReferenceCollector collector;

	/// <summary>
	/// 状态 爆满
	/// </summary>
	public UnityEngine.GameObject m_Obj_StatusGreen;
	/// <summary>
	/// 状态 拥挤
	/// </summary>
	public UnityEngine.GameObject m_Obj_StatusOrange;
	/// <summary>
	/// 状态 忙碌
	/// </summary>
	public UnityEngine.GameObject m_Obj_StatusRed;
	/// <summary>
	/// 状态 通畅
	/// </summary>
	public UnityEngine.GameObject m_Obj_StatusGrey;
	/// <summary>
	/// 无删档 标记
	/// </summary>
	public UnityEngine.GameObject m_Obj_Mobi;
	/// <summary>
	/// 删档 标记
	/// </summary>
	public UnityEngine.GameObject m_Obj_Budiao;
	/// <summary>
	/// 当前服务器名字
	/// </summary>
	public TMPro.TextMeshProUGUI m_Txt_ServerName;
	/// <summary>
	/// 选服务器
	/// </summary>
	public CustomButton m_Btn_Select;
	/// <summary>
	/// 进入游戏
	/// </summary>
	public CustomButton m_Btn_EnteyGame;
	/// <summary>
	/// 返回
	/// </summary>
	public CustomButton m_Btn_Return;
	/// <summary>
	/// 版本号
	/// </summary>
	public TMPro.TextMeshProUGUI m_Txt_Version;
	/// <summary>
	/// 按钮区域
	/// </summary>
	public UnityEngine.GameObject m_Obj_Btns;
	/// <summary>
	/// 官网
	/// </summary>
	public CustomButton m_Btn_Homepage;
	/// <summary>
	/// 交流社群
	/// </summary>
	public CustomButton m_Btn_Community;
	/// <summary>
	/// 公告
	/// </summary>
	public CustomButton m_Btn_Bulletin;
	/// <summary>
	/// 客服
	/// </summary>
	public CustomButton m_Btn_Custom;
	/// <summary>
	/// 服务器 窗口遮罩
	/// </summary>
	public UnityEngine.GameObject m_Obj_Window;
	/// <summary>
	/// 背景
	/// </summary>
	public UnityEngine.UI.Button m_Btn_Background;
	/// <summary>
	/// 主体 作适配使用·锚点居中
	/// </summary>
	public UnityEngine.RectTransform m_Tran_Main;
	/// <summary>
	/// 标题
	/// </summary>
	public TMPro.TextMeshProUGUI m_Txt_Title;
	/// <summary>
	/// 关闭
	/// </summary>
	public CustomButton m_Btn_Close;
	/// <summary>
	/// Nested component built in InitGeneralObjects from ReferenceMap entry 21.
	/// </summary>
	public Com_Mulit m_Com_Mulit;

	/// <summary>
	/// 菜单列表
	/// </summary>
	public UnityEngine.GameObject m_Obj_TabList;
	/// <summary>
	/// tab切换 电信
	/// </summary>
	public CustomToggle m_Tog_Tab_1;
	/// <summary>
	/// tab切换 网通
	/// </summary>
	public CustomToggle m_Tog_Tab_2;
	/// <summary>
	/// tab切换 移动
	/// </summary>
	public CustomToggle m_Tog_Tab_3;
	/// <summary>
	/// tab切换 测试
	/// </summary>
	public CustomToggle m_Tog_Tab_4;
	/// <summary>
	/// tab切换 其它
	/// </summary>
	public CustomToggle m_Tog_Tab_5;
	/// <summary>
	/// 服务器列表 菜单滚动框
	/// </summary>
	public UnityEngine.UI.ScrollRect m_URollv_Menu;
	/// <summary>
	/// 菜单一
	/// </summary>
	public CustomToggle m_Tog_Menu1;
	/// <summary>
	/// 菜单二
	/// </summary>
	public CustomToggle m_Tog_Menu2;
	/// <summary>
	/// 菜单三
	/// </summary>
	public CustomToggle m_Tog_Menu3;
	/// <summary>
	/// 菜单四
	/// </summary>
	public CustomToggle m_Tog_Menu4;
	/// <summary>
	/// 菜单五
	/// </summary>
	public CustomToggle m_Tog_Menu5;
	/// <summary>
	/// 菜单六
	/// </summary>
	public CustomToggle m_Tog_Menu6;
	/// <summary>
	/// 菜单七
	/// </summary>
	public CustomToggle m_Tog_Menu7;

	/// <summary>
	/// 服务器列表滚动框
	/// </summary>
	public UnityEngine.UI.ScrollRect m_URollv_Server;
	/// <summary>
	/// The sixteen server slots, bound from ReferenceMap entries 37 to 52 in order; the logic side
	/// gathers them into m_Com_Servers, so one group shows at most sixteen servers.
	/// </summary>
	public Com_Server m_Com_Server1;
	public Com_Server m_Com_Server2;
	public Com_Server m_Com_Server3;
	public Com_Server m_Com_Server4;
	public Com_Server m_Com_Server5;
	public Com_Server m_Com_Server6;
	public Com_Server m_Com_Server7;
	public Com_Server m_Com_Server8;
	public Com_Server m_Com_Server9;
	public Com_Server m_Com_Server10;
	public Com_Server m_Com_Server11;
	public Com_Server m_Com_Server12;
	public Com_Server m_Com_Server13;
	public Com_Server m_Com_Server14;
	public Com_Server m_Com_Server15;
	public Com_Server m_Com_Server16;
	/// <summary>
	/// 默认服务器
	/// </summary>
	public UnityEngine.GameObject m_Obj_Default;
	/// <summary>
	/// Currency component, bound from ReferenceMap entry 54, the last entry read.
	/// </summary>
	public Com_Currency m_Currency;


	/// <summary>
	/// Reads ReferenceMap by fixed index, 0 to 54, so the prefab's reference order has to match
	/// this list, and inserting an entry in the prefab shifts every later field. Each plain field
	/// uses an as cast, which leaves the field null if the object at that index has another type.
	/// </summary>
	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
		// ReferenceMap holds the prefab references in the order the fields below expect.
		var mReferenceMap = collector.ReferenceMap;
		// The index order here differs from the m_Hots order built in OnShow: here 0 is green, 1
		// orange, 2 red and 3 grey.
		m_Obj_StatusGreen = mReferenceMap[0] as UnityEngine.GameObject;
		m_Obj_StatusOrange = mReferenceMap[1] as UnityEngine.GameObject;
		m_Obj_StatusRed = mReferenceMap[2] as UnityEngine.GameObject;
		m_Obj_StatusGrey = mReferenceMap[3] as UnityEngine.GameObject;
		m_Obj_Mobi = mReferenceMap[4] as UnityEngine.GameObject;
		m_Obj_Budiao = mReferenceMap[5] as UnityEngine.GameObject;
		m_Txt_ServerName = mReferenceMap[6] as TMPro.TextMeshProUGUI;
		m_Btn_Select = mReferenceMap[7] as CustomButton;
		m_Btn_EnteyGame = mReferenceMap[8] as CustomButton;
		m_Btn_Return = mReferenceMap[9] as CustomButton;
		m_Txt_Version = mReferenceMap[10] as TMPro.TextMeshProUGUI;
		m_Obj_Btns = mReferenceMap[11] as UnityEngine.GameObject;
		m_Btn_Homepage = mReferenceMap[12] as CustomButton;
		m_Btn_Community = mReferenceMap[13] as CustomButton;
		m_Btn_Bulletin = mReferenceMap[14] as CustomButton;
		m_Btn_Custom = mReferenceMap[15] as CustomButton;
		m_Obj_Window = mReferenceMap[16] as UnityEngine.GameObject;
		m_Btn_Background = mReferenceMap[17] as UnityEngine.UI.Button;
		m_Tran_Main = mReferenceMap[18] as UnityEngine.RectTransform;
		m_Txt_Title = mReferenceMap[19] as TMPro.TextMeshProUGUI;
		m_Btn_Close = mReferenceMap[20] as CustomButton;
		// Composite entries get a new wrapper object, and that wrapper's InitGeneralObjects is
		// given the ExportUI found at the index.
		m_Com_Mulit = new Com_Mulit();
		// Entry 21 is passed as ExportUI; an entry of another type arrives as null.
		m_Com_Mulit.InitGeneralObjects(mReferenceMap[21] as ExportUI);
		m_Obj_TabList = mReferenceMap[22] as UnityEngine.GameObject;
		m_Tog_Tab_1 = mReferenceMap[23] as CustomToggle;
		m_Tog_Tab_2 = mReferenceMap[24] as CustomToggle;
		m_Tog_Tab_3 = mReferenceMap[25] as CustomToggle;
		m_Tog_Tab_4 = mReferenceMap[26] as CustomToggle;
		m_Tog_Tab_5 = mReferenceMap[27] as CustomToggle;
		m_URollv_Menu = mReferenceMap[28] as UnityEngine.UI.ScrollRect;
		m_Tog_Menu1 = mReferenceMap[29] as CustomToggle;
		m_Tog_Menu2 = mReferenceMap[30] as CustomToggle;
		m_Tog_Menu3 = mReferenceMap[31] as CustomToggle;
		m_Tog_Menu4 = mReferenceMap[32] as CustomToggle;
		m_Tog_Menu5 = mReferenceMap[33] as CustomToggle;
		m_Tog_Menu6 = mReferenceMap[34] as CustomToggle;
		m_Tog_Menu7 = mReferenceMap[35] as CustomToggle;
		m_URollv_Server = mReferenceMap[36] as UnityEngine.UI.ScrollRect;
		// Each Com_Server is a fresh wrapper per panel instance, bound to one slot in the prefab.
		m_Com_Server1 = new Com_Server();
		m_Com_Server1.InitGeneralObjects(mReferenceMap[37] as ExportUI);
		m_Com_Server2 = new Com_Server();
		m_Com_Server2.InitGeneralObjects(mReferenceMap[38] as ExportUI);
		m_Com_Server3 = new Com_Server();
		m_Com_Server3.InitGeneralObjects(mReferenceMap[39] as ExportUI);
		m_Com_Server4 = new Com_Server();
		m_Com_Server4.InitGeneralObjects(mReferenceMap[40] as ExportUI);
		m_Com_Server5 = new Com_Server();
		m_Com_Server5.InitGeneralObjects(mReferenceMap[41] as ExportUI);
		m_Com_Server6 = new Com_Server();
		m_Com_Server6.InitGeneralObjects(mReferenceMap[42] as ExportUI);
		m_Com_Server7 = new Com_Server();
		m_Com_Server7.InitGeneralObjects(mReferenceMap[43] as ExportUI);
		m_Com_Server8 = new Com_Server();
		m_Com_Server8.InitGeneralObjects(mReferenceMap[44] as ExportUI);
		m_Com_Server9 = new Com_Server();
		m_Com_Server9.InitGeneralObjects(mReferenceMap[45] as ExportUI);
		m_Com_Server10 = new Com_Server();
		m_Com_Server10.InitGeneralObjects(mReferenceMap[46] as ExportUI);
		m_Com_Server11 = new Com_Server();
		m_Com_Server11.InitGeneralObjects(mReferenceMap[47] as ExportUI);
		m_Com_Server12 = new Com_Server();
		m_Com_Server12.InitGeneralObjects(mReferenceMap[48] as ExportUI);
		m_Com_Server13 = new Com_Server();
		m_Com_Server13.InitGeneralObjects(mReferenceMap[49] as ExportUI);
		m_Com_Server14 = new Com_Server();
		m_Com_Server14.InitGeneralObjects(mReferenceMap[50] as ExportUI);
		m_Com_Server15 = new Com_Server();
		m_Com_Server15.InitGeneralObjects(mReferenceMap[51] as ExportUI);
		m_Com_Server16 = new Com_Server();
		m_Com_Server16.InitGeneralObjects(mReferenceMap[52] as ExportUI);
		m_Obj_Default = mReferenceMap[53] as UnityEngine.GameObject;
		m_Currency = new Com_Currency();
		m_Currency.InitGeneralObjects(mReferenceMap[54] as ExportUI);
	}

	/// <summary>
	/// Reverses InitGeneralObjects and expects it to have run, since ClearGeneralObjects is called
	/// on each nested wrapper before its field is nulled.
	/// </summary>
	public void ClearGeneralObjects()
	{
		collector = null;
		m_Obj_StatusGreen = null;
		m_Obj_StatusOrange = null;
		m_Obj_StatusRed = null;
		m_Obj_StatusGrey = null;
		m_Obj_Mobi = null;
		m_Obj_Budiao = null;
		m_Txt_ServerName = null;
		m_Btn_Select = null;
		m_Btn_EnteyGame = null;
		m_Btn_Return = null;
		m_Txt_Version = null;
		m_Obj_Btns = null;
		m_Btn_Homepage = null;
		m_Btn_Community = null;
		m_Btn_Bulletin = null;
		m_Btn_Custom = null;
		m_Obj_Window = null;
		m_Btn_Background = null;
		m_Tran_Main = null;
		m_Txt_Title = null;
		m_Btn_Close = null;
		// Composite wrappers get their own ClearGeneralObjects before the field is nulled.
		m_Com_Mulit.ClearGeneralObjects();
		m_Com_Mulit =null;
		m_Obj_TabList = null;
		m_Tog_Tab_1 = null;
		m_Tog_Tab_2 = null;
		m_Tog_Tab_3 = null;
		m_Tog_Tab_4 = null;
		m_Tog_Tab_5 = null;
		m_URollv_Menu = null;
		m_Tog_Menu1 = null;
		m_Tog_Menu2 = null;
		m_Tog_Menu3 = null;
		m_Tog_Menu4 = null;
		m_Tog_Menu5 = null;
		m_Tog_Menu6 = null;
		m_Tog_Menu7 = null;
		m_URollv_Server = null;
		// Each server slot wrapper is cleared and then dropped, in the same order it was bound.
		m_Com_Server1.ClearGeneralObjects();
		m_Com_Server1 =null;
		m_Com_Server2.ClearGeneralObjects();
		m_Com_Server2 =null;
		m_Com_Server3.ClearGeneralObjects();
		m_Com_Server3 =null;
		m_Com_Server4.ClearGeneralObjects();
		m_Com_Server4 =null;
		m_Com_Server5.ClearGeneralObjects();
		m_Com_Server5 =null;
		m_Com_Server6.ClearGeneralObjects();
		m_Com_Server6 =null;
		m_Com_Server7.ClearGeneralObjects();
		m_Com_Server7 =null;
		m_Com_Server8.ClearGeneralObjects();
		m_Com_Server8 =null;
		m_Com_Server9.ClearGeneralObjects();
		m_Com_Server9 =null;
		m_Com_Server10.ClearGeneralObjects();
		m_Com_Server10 =null;
		m_Com_Server11.ClearGeneralObjects();
		m_Com_Server11 =null;
		m_Com_Server12.ClearGeneralObjects();
		m_Com_Server12 =null;
		m_Com_Server13.ClearGeneralObjects();
		m_Com_Server13 =null;
		m_Com_Server14.ClearGeneralObjects();
		m_Com_Server14 =null;
		m_Com_Server15.ClearGeneralObjects();
		m_Com_Server15 =null;
		m_Com_Server16.ClearGeneralObjects();
		m_Com_Server16 =null;
		m_Obj_Default = null;
		// Clears the currency wrapper last, matching its position as the final bound entry.
		m_Currency.ClearGeneralObjects();
		m_Currency =null;
	}
}
