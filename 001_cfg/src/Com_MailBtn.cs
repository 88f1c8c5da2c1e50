/*
 * Shows one mail in a list. SetData sets the date, an icon chosen by whether attachments exist,
 * the title and an unread marker, then sizes the row to a height measured once. A click dispatches
 * the stored mail through ChatManager's event channel as a MAIL_MESSAGE event, so SetData must run
 * before any click for the event to carry a mail.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_MailBtn : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_mailbtn.prefab";
    public Image m_Img_Icon;
    public TMPro.TextMeshProUGUI m_Txt_Title;
    public TMPro.TextMeshProUGUI m_Txt_Status;
    public TMPro.TextMeshProUGUI m_Txt_Time;
    public Image m_Img_Dot;
    public ReferenceCollector collector;
    private	float m_Hight = -1;
    private	Proto_SC_MailInfo m_Info;
    private Button m_Button;
    private RectTransform m_Tran_Main;

    private void OnInit()
    {
        this.m_Button = collector.GetComponent<Button>();
		this.m_Button.onClick.AddListener(this.OnClickMail);
        this.m_Tran_Main = collector.GetComponent<RectTransform>();
    }

    private void OnClear()
    {
        this.m_Info = null;
        this.m_Button = null;
        this.m_Tran_Main = null;
        this.m_Hight = -1;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            this.InitGeneralObjects(tmpCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
		this.m_Img_Icon = objs[0] as Image;
		this.m_Txt_Title = objs[1] as TMPro.TextMeshProUGUI;
		this.m_Txt_Status = objs[2] as TMPro.TextMeshProUGUI;
		this.m_Txt_Time = objs[3] as TMPro.TextMeshProUGUI;
		this.m_Img_Dot = objs[4] as Image;
        this.OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
		this.m_Img_Icon = null;
		this.m_Txt_Title = null;
		this.m_Txt_Status = null;
		this.m_Txt_Time = null;
		this.m_Img_Dot = null;
    }
    
    private void OnClickMail()
    {
		Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.MAIL_MESSAGE,this.m_Info);
    }
	
	public void SetData(Proto_SC_MailInfo info)
	{ 
		this.m_Info = info;
		// The time is converted through TimeFormat and shown as month-day.
		this.m_Txt_Time.text = TimeFormat.GetDateTime(info.Time.ToString()).ToString("MM-dd");
		// A null or empty Attach list picks icon_youjian03; otherwise icon_youjian01 is used.
		string tmpImgIcon = (info.Attach == null || info.Attach.Count == 0) ? "icon_youjian03" : "icon_youjian01";
		SpriteLoaderExtension.LoadSpriteFromProject(this.m_Img_Icon,"assets/res/art/ui/atlastex/chat/" + tmpImgIcon + ".png",null,false);
		bool tmpShowDot = false;
		// The dot shows for status 0, and for status 1 only when attachments remain; status 1 with
		// no attachments, or any other status, hides it.
		if(info.Status == 0)
		{
			tmpShowDot = true;
		}
		if(info.Status == 1 && info.Attach != null && info.Attach.Count > 0)
		{
			tmpShowDot = true;
		}
		this.m_Img_Dot.gameObject.SetActive(tmpShowDot);
		this.m_Txt_Title.text = info.Title;
		// Height is measured by one forced layout rebuild on the first binding and reused
		// afterwards; OnClear resets it to -1 so the next binding measures again.
		if(this.m_Hight == -1)
		{
			LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_Tran_Main);
			this.m_Hight = this.m_Tran_Main.rect.height;
		}
		
		this.m_Tran_Main.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, this.m_Hight);
	}
}
