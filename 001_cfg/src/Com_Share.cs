/*
 * Drives the invite-sharing activity panel. It binds its widgets from a reference collector in a
 * fixed slot order, wires the buttons, and fills the invite counts and rule text from an activity
 * message. The share button opens a nested Com_ShareSave panel and draws a QR code into that
 * panel's raw image, for a link that carries the player's uid. The save button captures that
 * panel's back image, scales it and writes it to the device gallery, then hides the panel and
 * shows a tip. InitGeneralObjects must run before SetShareView, which supplies the uid that the
 * store request and the share link read.
 */
using Proto;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using System;
using DG.DemiLib;
using cfg.Active;
using cfg;

/// <summary>
///  Com_Share
/// </summary>
public class Com_Share : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_share.prefab";
	
	public ReferenceCollector collector;
	public Image m_Img_Back;
	public CustomButton m_Btn_Rule;
	public CustomButton m_Btn_SeeInvite;
	public CustomButton m_Btn_Store;
	public CustomButton m_Btn_Share;
	public CustomButton m_Btn_Reward;
	public GameObject m_Obj_RuleWin;
	public Button m_Btn_CloseRuleWin;
	public TextMeshProUGUI m_Txt_ShareRule;
	public GameObject m_Obj_SeeInviteWin;
	public Button m_Btn_CloseSeeInviteWin;
	public TextMeshProUGUI m_Txt_Title;
	public TextMeshProUGUI m_Txt_InviteDetail;
	public Com_ShareSave m_Com_ShareSave;

	private int m_activityId = -1;
	/// <summary>
	/// Set by SetShareView; it stays null until then, so the store request and the share link carry
	/// no uid before that call.
	/// </summary>
	private string m_Uid;
	private QRCodeTool m_QrCodeTool = new QRCodeTool();

	/// <summary>
	/// Called at the end of InitGeneralObjects so every reference, including the nested save panel,
	/// is bound before listeners are added; running it twice would stack duplicate listeners.
	/// </summary>
	private void OnInit()
	{
		m_Btn_Rule.onClick.AddListener(() =>
		{
			m_Obj_RuleWin.SetActive(true);
		});
		m_Btn_CloseRuleWin.onClick.AddListener(() =>
		{
			m_Obj_RuleWin.SetActive(false);
		});
		m_Btn_SeeInvite.onClick.AddListener(() =>
		{
			m_Obj_SeeInviteWin.SetActive(true);
		});
		m_Btn_CloseSeeInviteWin.onClick.AddListener(() =>
		{
			m_Obj_SeeInviteWin.SetActive(false);
		});
		// The save and mask buttons belong to the nested save panel; the mask hides that panel
		// without saving.
		m_Com_ShareSave.m_Btn_Save.onClick.AddListener(OnClickSaveImg);
		m_Com_ShareSave.m_Btn_Mask.onClick.AddListener(() =>
		{
			m_Com_ShareSave.collector.gameObject.SetActive(false);
		});
		m_Btn_Share.onClick.AddListener(() =>
		{
			m_Com_ShareSave.collector.gameObject.SetActive(true);
			// Request type 1 is passed into the share link each time the panel opens, so the QR
			// texture is regenerated on every click.
			OnClickJiFen();
		});
		m_Btn_Store.onClick.AddListener(() =>
		{
			// The request carries the uid stored by SetShareView and the type value 3.
			Manager<ShopManager>.Instance.SendGetStoreList("商店列表", m_Uid, 3);
		});
	}

	private void OnClear()
	{
		m_QrCodeTool = null;
	}
	public string GetResPath()
	{
		return RESPATH;
	}

	public void InitGeneralObjects(GameObject collectorObj)
	{
		var collector = collectorObj.GetComponent<ReferenceCollector>();
		// A GameObject without a ReferenceCollector leaves every field unbound and skips OnInit.
		if (collector != null)
		{
			InitGeneralObjects(collector);
		}
	}

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;
        var objs = collector.ReferenceMap;
		// Slots 0 to 13 must follow the prefab's reference order; a slot holding another type
		// becomes null through the as cast.
		m_Img_Back = objs[0] as Image;
		m_Btn_Rule = objs[1] as CustomButton;
		m_Btn_SeeInvite = objs[2] as CustomButton;
		m_Btn_Store = objs[3] as CustomButton;
		m_Btn_Share = objs[4] as CustomButton;
		m_Btn_Reward = objs[5] as CustomButton;
		m_Obj_RuleWin = objs[6] as GameObject;
		m_Btn_CloseRuleWin = objs[7] as Button;
		m_Txt_ShareRule = objs[8] as TextMeshProUGUI;
		m_Obj_SeeInviteWin = objs[9] as GameObject;
		m_Btn_CloseSeeInviteWin = objs[10] as Button;
		m_Txt_Title = objs[11] as TextMeshProUGUI;
		m_Txt_InviteDetail = objs[12] as TextMeshProUGUI;
		// The nested panel is built from slot 13 before OnInit runs, because OnInit subscribes to
		// that panel's buttons.
		m_Com_ShareSave = new Com_ShareSave();
		m_Com_ShareSave.InitGeneralObjects(objs[13] as ExportUI);
		OnInit();
	}

    public void ClearGeneralObjects()
	{
		OnClear();
		this.collector = null;
		m_Img_Back = null;
		m_Btn_Rule = null;
		m_Btn_SeeInvite = null;
		m_Btn_Store = null;
		m_Btn_Share = null;
		m_Btn_Reward = null;
		m_Obj_RuleWin = null;
		m_Btn_CloseRuleWin = null;
		m_Txt_ShareRule = null;
		m_Obj_SeeInviteWin = null;
		m_Btn_CloseSeeInviteWin = null;
		m_Txt_Title = null;
		m_Txt_InviteDetail = null;
		// The nested panel's references are cleared before the field is dropped.
		m_Com_ShareSave.ClearGeneralObjects();
		m_Com_ShareSave = null;
	}
	/// <summary>
	/// 邀请分享UI
	/// 邀请分享标题 活动规则 邀请目标
	/// </summary>
	public void SetShareView( Proto_SC_Activity rInfo, string rUid )
	{
		m_Uid = rUid;
		m_activityId = rInfo.ActivityId;
		Proto_Share pSInfo = rInfo.ShareInfo;
		// The total is the sum of both share counts; for example, 3 score shares and 2 money
		// shares show 5.
		m_Txt_InviteDetail.text =
			$"总共邀请好友：<color=#DDDF06>{pSInfo.ScoreShare + pSInfo.MoneyShare}个</color>\r\n" +
			$"积分分享好友：<color=#DDDF06>{pSInfo.ScoreShare}个</color>\r\n" +
			$"可兑换积分分享好友：<color=#DDDF06>{pSInfo.ScoreShareCheck}个</color>\r\n";
		m_Txt_ShareRule.text =
			$"1.推荐一个账号注册即算推荐成功。\r\n" +
			$"2.推荐成功后即可获得<color=#DDDF06>5点积分</color>。\n\r" +
			$"3.积分可在积分商城<color=#DDDF06>购买任意道具</color>(不绑定)\r\n" +
			$"4.同一名玩家<color=#DDDF06>仅有一个</color>账号参与本活动。\n\r" +
			$"5.<color=#DDDF06>严禁自刷</color>发现一律清空。\r\n" +
			$"6.<color=#DDDF06>次日中午12:00</color>即可自动到账。\r\n" +
			$"7.本活动最终解释权归官方。";
	}

	private void OnClickSaveImg()
	{
		// Only the rect of the save panel's back image is captured; the result arrives in
		// OnCaptureCallback.
		UIManager.CaptureScreenTexture(OnCaptureCallback, m_Com_ShareSave.m_Img_Back.rectTransform);
	}

	private void OnCaptureCallback(Texture2D texture2D)
	{
		var img = CommonUtils.ScaleImg(texture2D, 512);
		// The file name uses seconds within the hour, so at minute 5, second 30 it is
		// TestSave330.png; the number stays in 0 to 3599.
		NativeGallery.SaveImageToGallery(img, "Elravex", $"TestSave{DateTime.Now.Minute * 60 + DateTime.Now.Second}.png", OnSaveImageCallback);
		// The captured texture is destroyed after the save call has been issued with the scaled
		// image.
		UnityEngine.Object.Destroy(texture2D);
	}
	
	private void OnSaveImageCallback(bool success, string path)
	{
		// The save panel is hidden whether or not the save succeeded; only the tip text differs.
		m_Com_ShareSave.collector.gameObject.SetActive(false);

		if (success)
		{
			Manager<NotifyManager>.Instance.Tip("保存成功");
		}
		else
		{
			Manager<NotifyManager>.Instance.Tip("保存失败");
		}
		Log.Debug($"====================>SaveImageToGallery:{success}, path={path}, {Application.persistentDataPath}");
	}
    


	private void OnClickJiFen()
	{
		// The QR size is the icon's size floored plus 13 per axis; a 200.6 by 200.6 icon gives 213
		// by 213.
		var size = Vector2Int.FloorToInt(m_Com_ShareSave.m_RImg_Icon.rectTransform.sizeDelta) + 13 * Vector2Int.one;
		var tex = m_QrCodeTool.NormalEncodeQRCode(GetArg(1), size);
		m_Com_ShareSave.m_RImg_Icon.texture = tex;
	}

	private void OnClickXianJin()
	{
		var size = Vector2Int.FloorToInt(m_Com_ShareSave.m_RImg_Icon.rectTransform.sizeDelta) + 13 * Vector2Int.one;
		var tex = m_QrCodeTool.NormalEncodeQRCode(GetArg(2), size);
		m_Com_ShareSave.m_RImg_Icon.texture = tex;
	}
	
	/// <summary>
	/// Builds the share link from the stored uid and the given type; the share button passes 1.
	/// </summary>
	private string GetArg(int type)
	{
		return $"http://203.0.113.10:99/share.php?uid={m_Uid}&type=" + type;
	}
}
