/*
 * Runs the system mailbox window for one owner uid. OnShow subscribes to ChatManager events,
 * recreates the per-show dictionaries, binds the buttons and passes OnChangeUid to the Com_Mulit
 * selector. RefreshUI loads at most 99 mails for m_Uid, sorts them newest first and drives a
 * LoopListView2, whose OnMailListChange callback binds pooled Com_MailListBtn wrappers. ClickMail
 * either shows a mail that already carries its content or sends a read request. The receive and
 * delete buttons only send requests, and the list is refreshed by the ChatManager events handled
 * in OnEvent. nowSelectIndex and nowMail link the list selection, the detail view and the expiry
 * callback.
 */
using System;
using System.Collections.Generic;
using Hotfix.Core;
using Proto;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 
/// 文件名: MailPanel.cs
/// 文件描述:系统邮箱窗体
/// 
/// </summary>

public class MailPanel : UIPanel, IUIGeneral
{
    #region Constant

    public const string RESPATH = "assets/res/prefabs/ui/panels/mailpanel/mailpanel.prefab";

    #endregion

    #region Field

    #endregion

    #region Property

    #endregion
    
    
    /// <summary>
    /// Wrappers for the list view's pooled item objects, keyed by GameObject hash code, so each
    /// recycled object is bound only once per show.
    /// </summary>
    private Dictionary<int, Com_MailListBtn> mailListDict;
    private List<Proto_SC_MailInfo> mailList;
    /// <summary>
    /// Reward slot wrappers keyed by attachment position. Slots are created on demand and kept
    /// hidden for later mails.
    /// </summary>
    private Dictionary<int, Com_PetAndItem> rewardsDict;
    /// <summary>
    /// Mail shown in the detail area. OnReciveOne, OnDelOne and OnClickItem read it, so a ShowMail
    /// call must come first.
    /// </summary>
    private Proto_SC_MailInfo nowMail;
    private LoopListView2 m_MessageLoopView;
    /// <summary>
    /// Owner id used for every mail request and list lookup. It is set by Open(uid) or by the
    /// Com_Mulit selector.
    /// </summary>
    private string m_Uid;
    private MEventHandle m_Event;
    
    public string GetResPath()
    {
        return RESPATH;
    }

    public ReferenceCollector collector;
    #region UI

    public Button m_Btn_Background;
    public CustomButton m_Btn_Close;
    public GameObject m_Obj_TabList;
    public CustomToggle m_Tog_Tab_1;
    public CustomToggle m_Tog_Tab_2;
    public CustomToggle m_Tog_Tab_3;
    public CustomToggle m_Tog_Tab_4;
    public Com_Mulit m_Com_Mulit;
    public GameObject m_Obj_Default;
    public TextMeshProUGUI m_Txt_Num;
    public Com_MailListBtn m_Com_MailListBtn;
    public ScrollRect m_URollv_MailList;
    public CustomButton m_Btn_Delete;
    public CustomButton m_Btn_WholeReceive;
    public GameObject m_Obj_NotEmpty;
    public Com_NameTitle m_Title;
    public TextMeshProUGUI m_Txt_MailText;
    public Com_PetAndItem m_Com_PetAndItem;
    public ScrollRect m_URollv_Rewards;
    public TextMeshProUGUI m_Txt_Time;
    public CustomButton m_Btn_Receive;
    public CustomButton m_Btn_DelMail;
    public GameObject m_Obj_Empty;
    public Com_Currency m_Currency;
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Btn_Background = objs[0] as UnityEngine.UI.Button;
        m_Btn_Close = objs[1] as CustomButton;
        m_Obj_TabList = objs[2] as UnityEngine.GameObject;
        m_Tog_Tab_1 = objs[3] as CustomToggle;
        m_Tog_Tab_2 = objs[4] as CustomToggle;
        m_Tog_Tab_3 = objs[5] as CustomToggle;
        m_Tog_Tab_4 = objs[6] as CustomToggle;
        m_Com_Mulit = new Com_Mulit();
        m_Com_Mulit.InitGeneralObjects(objs[7] as ExportUI);
        m_Obj_Default = objs[8] as UnityEngine.GameObject;
        m_Txt_Num = objs[9] as TMPro.TextMeshProUGUI;
        m_Com_MailListBtn = new Com_MailListBtn();
        m_Com_MailListBtn.InitGeneralObjects(objs[10] as ExportUI);
        m_URollv_MailList = objs[11] as UnityEngine.UI.ScrollRect;
        m_Btn_Delete = objs[12] as CustomButton;
        m_Btn_WholeReceive = objs[13] as CustomButton;
        m_Obj_NotEmpty = objs[14] as UnityEngine.GameObject;
        m_Title = new Com_NameTitle();
        m_Title.InitGeneralObjects(objs[15] as ExportUI);
        m_Txt_MailText = objs[16] as TMPro.TextMeshProUGUI;
        m_Com_PetAndItem = new Com_PetAndItem();
        m_Com_PetAndItem.InitGeneralObjects(objs[17] as ExportUI);
        m_URollv_Rewards = objs[18] as UnityEngine.UI.ScrollRect;
        m_Txt_Time = objs[19] as TMPro.TextMeshProUGUI;
        m_Btn_Receive = objs[20] as CustomButton;
        m_Btn_DelMail = objs[21] as CustomButton;
        m_Obj_Empty = objs[22] as UnityEngine.GameObject;
        m_Currency = new Com_Currency();
        m_Currency.InitGeneralObjects(objs[23] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Background = null;
        m_Btn_Close = null;
        m_Obj_TabList = null;
        m_Tog_Tab_1 = null;
        m_Tog_Tab_2 = null;
        m_Tog_Tab_3 = null;
        m_Tog_Tab_4 = null;
        m_Com_Mulit.ClearGeneralObjects();
        m_Com_Mulit = null;
        m_Obj_Default = null;
        m_Txt_Num = null;
        m_Com_MailListBtn.ClearGeneralObjects();
        m_Com_MailListBtn = null;
        m_URollv_MailList = null;
        m_Btn_Delete = null;
        m_Btn_WholeReceive = null;
        m_Obj_NotEmpty = null;
        m_Title.ClearGeneralObjects();
        m_Title = null;
        m_Txt_MailText = null;
        m_Com_PetAndItem.ClearGeneralObjects();
        m_Com_PetAndItem = null;
        m_URollv_Rewards = null;
        m_Txt_Time = null;
        m_Btn_Receive = null;
        m_Btn_DelMail = null;
        m_Obj_Empty = null;
        m_Currency.ClearGeneralObjects();
        m_Currency = null;
    }

    #endregion UI

    #region Init

    public MailPanel() : base(EUILayer.BaseLayer, EUIRepelType.CommonType, EUIRepelType.HideSelf)
    {
        customRepelGroupId = 511;
    }

    //设置参数uid
    public void Open(string uid)
    {
        // Stored before Open so that OnShow and later requests use this uid.
        m_Uid = uid;
        Open();
    }
    
    protected override void OnShow()
    {
        // The handle is kept so OnDestroy can remove the subscription.
        m_Event = Manager<ChatManager>.Instance.OnEvent.Add(OnEvent);
        // Recreated on every show, so wrappers bound during a previous show are not reused.
        mailListDict = new Dictionary<int, Com_MailListBtn>();
        rewardsDict = new Dictionary<int, Com_PetAndItem>();
        mailList = new List<Proto_SC_MailInfo>();
        GridViewLayoutParam param = new GridViewLayoutParam();
        param.mPadding1 = 0;
        param.mPadding2 = 0;
        param.mColumnOrRowCount = 1;
        param.mItemWidthOrHeight = 436;
        m_MessageLoopView = m_URollv_MailList.GetComponent<LoopListView2>();
        // Registers OnMailListChange as the item provider. The initial count of 99 matches the cap
        // in GetData and the "/99" label.
        m_MessageLoopView.InitListView(99, OnMailListChange);
        m_Btn_Delete.onClick.AddListener(OnDeleteAll);
        m_Btn_WholeReceive.onClick.AddListener(OnReciveAll);
        m_Btn_Receive.onClick.AddListener(OnReciveOne);
        m_Btn_DelMail.onClick.AddListener(OnDelOne);
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Com_Mulit.Init(OnChangeUid, "", true);
    }

    protected override void OnDestroy()
    {
        // Every wrapper is cleared before the dictionaries are dropped. The event handle is
        // removed so ChatManager stops calling OnEvent on this panel.
        foreach (var VARIABLE in mailListDict)
        {
            VARIABLE.Value.ClearGeneralObjects();
        }
        mailListDict.Clear();
        mailListDict = null;
        foreach (var VARIABLE in rewardsDict)
        {
            VARIABLE.Value.ClearGeneralObjects();
        }
        rewardsDict.Clear();
        rewardsDict = null;
        nowMail = null;
        Manager<ChatManager>.Instance.OnEvent.Remove(m_Event);
        // Selection goes back to the first row for the next show.
        nowSelectIndex = 0;
        m_MessageLoopView = null;
    }
    #endregion

    private LoopListViewItem2 OnMailListChange(LoopListView2 listView, int index)
    {
        // Out-of-range indices and null entries return null to the list view instead of an item.
        if (index < 0 || index >= mailList.Count)
        {
            return null;
        }

        var info = mailList[index];
        if (info == null)
        {
            return null;
        }

        LoopListViewItem2 item = listView.NewListViewItem("Com_MailListBtn");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // The pool reuses GameObjects, so the object's hash finds a wrapper bound earlier. Only an
        // object seen for the first time gets InitGeneralObjects.
        var hashId = item.gameObject.GetHashCode();
        Com_MailListBtn mailBtn = new Com_MailListBtn();
        if (!mailListDict.ContainsKey(hashId))
        {
            mailBtn.InitGeneralObjects(item.gameObject);
            mailListDict.Add(hashId, mailBtn);
        }
        else
        {
            mailBtn = mailListDict[hashId];
        }

        mailBtn.SetData(info, index, OutTimeCallback);
        // Old listeners are removed because a recycled object may still hold the click handler of
        // another index.
        mailBtn.button.onClick.RemoveAllListeners();
        mailBtn.button.onClick.AddListener(() => { ClickMail(index); });
        // Keeps the select marker in step with nowSelectIndex. A recycled row may still show a
        // marker turned on for a different index.
        if (nowSelectIndex != index && mailBtn.m_Img_Select.gameObject.activeSelf == true)
        {
            mailBtn.m_Img_Select.gameObject.SetActive(false);
        }

        if (nowSelectIndex == index && mailBtn.m_Img_Select.gameObject.activeSelf == false)
        {
            mailBtn.m_Img_Select.gameObject.SetActive(true);
        }

        return item;
    }

    //刷新列表
    private void RefreshUI()
    {
        // Newer Time sorts first. On equal Time, the last four characters of each Id are compared
        // as numbers and the larger comes first, e.g. a suffix of 0012 comes before 0007. Ids need
        // at least four characters.
        mailList = GetData();
        //先根据时间排序，再根据ID排序
        mailList.Sort((x, y) =>
        {
            if (x.Time > y.Time)
            {
                return -1;
            }
            else
            {
                if (x.Time == y.Time)
                {
                    string pre1 = x.Id.Substring(x.Id.Length - 4);
                    string pre2 = y.Id.Substring(y.Id.Length - 4);
                    if (pre1.ToInt() <= pre2.ToInt())
                    {
                        return 1;
                    }

                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        });
        
        // Count label, e.g. 12 mails shows "12/99". GetData keeps the list at 99 or fewer.
        m_Txt_Num.text = $"{mailList.Count}/99";
        m_MessageLoopView.SetListItemCount(mailList.Count);
        // An empty list shows the empty placeholder in place of the detail area.
        if (mailList.Count <= 0)
        {
            m_Obj_Empty.SetActive(true);
            m_Obj_NotEmpty.SetActive(false);
        }
        else
        {
            m_Obj_Empty.SetActive(false);
            m_Obj_NotEmpty.SetActive(true);
        }

        m_MessageLoopView.RefreshAllShownItem();
    }

    //一键删除按钮
    private void OnDeleteAll()
    {
        // Looks for any mail with attachments and a Status other than 2. If one is found, a
        // confirmation box is shown before the request is sent.
        bool realHaveReward = false;
        for (int i = 0; i < mailList.Count; i++)
        {
            Proto_SC_MailInfo info = mailList[i];
            if (info.Attach != null && info.Attach.Count > 0 && info.Status != 2)
            {
                realHaveReward = true;
                break;
            }
        }
        if (realHaveReward)
        {
            // The delete request is sent only from the confirm callback.
            Manager<NotifyManager>.Instance.ShowMessageBox("您尚有奖励未领取,确定要删除该邮件吗？", "", () =>
            {
                Manager<ChatManager>.Instance.ProcessSendMail("删除邮件", "0", m_Uid);
            }, "删 除");
        }
        else
        {
            // The delete-all button sends "0" where OnDelOne sends a single mail's Id.
            Manager<ChatManager>.Instance.ProcessSendMail("删除邮件", "0", m_Uid);
        }
        
    }

    //一键领取按钮
    private void OnReciveAll()
    {
        Manager<ChatManager>.Instance.ProcessSendMail("领取邮件", "0", m_Uid);
    }
    
    //显示邮件详细内容
    private void ShowMail(Proto_SC_MailInfo mailData)
    {
        // Stored first so the receive, delete and preview handlers act on this mail. Below, a
        // Dtime of 0 shows the permanent text, and any other value is formatted as a date with
        // hours and minutes.
        nowMail = mailData;
        //标题
        m_Title.m_Txt_Name.text = mailData.Title;
        //邮件内容
        m_Txt_MailText.text = mailData.Message;
        //过期时间
        m_Txt_Time.text = (mailData.Dtime == 0) ? "永久" : TimeFormat.GetDateTime(mailData.Dtime.ToString()).ToString("yyyy-MM-dd HH:mm");

        //1、邮件超时，显示删除按钮
        if (mailData.Dtime != 0 && mailData.Dtime < TimeManager.GetServerTime())
        {
            // Expired means Dtime is non-zero and earlier than server time. Receive is hidden and
            // only delete is offered.
            m_Btn_Receive.gameObject.SetActive(false);
            m_Btn_DelMail.gameObject.SetActive(true);
        }
        else
        {
            // Status 0 hides both buttons.
            if (mailData.Status == 0)
            {
                m_Btn_Receive.gameObject.SetActive(false);
                m_Btn_DelMail.gameObject.SetActive(false);
            }
            else
            {
                // Receive appears when there are attachments and Status is not 2; otherwise delete
                // appears. Exactly one of the two is visible.
                bool isShowReceive = mailData.Attach != null && mailData.Attach.Count > 0 && mailData.Status != 2;
                m_Btn_Receive.gameObject.SetActive(isShowReceive);
                m_Btn_DelMail.gameObject.SetActive(!isShowReceive);
            }
        }

        // All slots are hidden first, so a mail with fewer attachments than the previous one
        // leaves no old slots showing.
        foreach (var VARIABLE in rewardsDict)
        {
            VARIABLE.Value.collector.gameObject.SetActive(false);
        }

        if (mailData.Attach != null && mailData.Attach.Count > 0)
        {
            for (int i = 0; i < mailData.Attach.Count; i++)
            {
                // Copied so the click lambda captures this slot's index and not the loop variable.
                int temp = i;
                Proto_AwardData info = mailData.Attach[temp];
                if (!rewardsDict.ContainsKey(temp))
                {
                    // Slot temp is cloned from the template once and then reused. Its click
                    // listener is added only here, bound to the fixed index.
                    var obj = GameObject.Instantiate(m_Com_PetAndItem.collector.gameObject, m_URollv_Rewards.content);
                    
                    var listObj = new Com_PetAndItem();
                    listObj.InitGeneralObjects(obj);
                    listObj.button.onClick.AddListener(() => { OnClickItem(temp); });                    
                    rewardsDict.Add(temp, listObj);
                }

                // Tp chooses the payload: 1 reads Item, 2 reads Pet, 3 treats Id as a
                // PROTO_CURRENCY with Count. When Asbyte is set, the item or pet is parsed from
                // its byte field instead.
                if (info.Tp == 1)
                {
                    Proto_ItemData itemData = info.Item;
                    if (info.Asbyte)
                    {
                        itemData = NetManager.ReadMsg<Proto_ItemData>(info.Bitem.ToByteArray());
                    }

                    rewardsDict[temp].SetData(itemData, false);
                }
                else if (info.Tp == 2)
                {
                    Proto_PetInfo petData = info.Pet;
                    if (info.Asbyte)
                    {
                        petData = NetManager.ReadMsg<Proto_PetInfo>(info.Bpet.ToByteArray());
                    }
                    rewardsDict[temp].SetData(petData);
                }
                else if (info.Tp == 3)
                {
                    rewardsDict[temp].SetEmpty();
                    rewardsDict[temp].m_Com_Item.SetCurrencyData((PROTO_CURRENCY)info.Id, info.Count);
                }
                rewardsDict[temp].collector.gameObject.SetActive(true);
            }
        }
    }
    
    //领取单个奖励
    private void OnReciveOne()
    {
        // Asks only for nowMail's attachments. The panel changes only when a ChatManager event
        // arrives.
        Manager<ChatManager>.Instance.ProcessSendMail("领取邮件", nowMail.Id, m_Uid);
    }

    //删除该邮件
    private void OnDelOne()
    {
        // Unclaimed attachments (Status other than 2) require confirmation before this mail is
        // deleted.
        if ((nowMail.Attach != null && nowMail.Attach.Count > 0)&& nowMail.Status != 2)
        {
            
            Manager<NotifyManager>.Instance.ShowMessageBox("您尚有奖励未领取？确定要删除该邮件吗？", "", () =>
            {
                Manager<ChatManager>.Instance.ProcessSendMail("删除邮件", nowMail.Id, m_Uid);
            }, "删 除");

            return;
        }
        else
        {
            Manager<ChatManager>.Instance.ProcessSendMail("删除邮件", nowMail.Id, m_Uid); 
        }


    }
    private void OnEvent(CHAT_TYPE_EVENT type,object obj)
    {
        // After a full refresh, the same index is shown again if it still exists in the reloaded
        // list. Otherwise the detail area is left as it was.
        if (type == CHAT_TYPE_EVENT.REFRESH_MAIL_ALL)
        {
            RefreshUI();
            if (nowSelectIndex != -1)
            {
                if (nowSelectIndex < mailList.Count)
                {
                    var itemData = mailList[nowSelectIndex];
                    ShowMail(itemData);
                }
            }
        }
        else if (type == CHAT_TYPE_EVENT.REFRESH_MAIL_DELONE)
        {
            // After one mail is deleted, the previous row is selected, e.g. index 3 becomes 2.
            // Index 0 stays at 0.
            RefreshUI();
            if (mailList.Count > 0)
            {
                int index = 0;
                if (nowSelectIndex > 0)
                {
                    index = nowSelectIndex - 1;
                }
                ClickMail(index);
            }
        }
        else if (type == CHAT_TYPE_EVENT.REFRESH_MAIL_DELALL)
        {
            // After delete-all, the first remaining mail is selected if there is one.
            RefreshUI();
            if (mailList.Count > 0)
            {
                ClickMail(0);
            }
        }
    }
    
    //切换获得对应的邮件
    private void OnChangeUid(string uid)
    {
        // Switching owner reloads the list, selects its first mail and points the currency display
        // at the new uid.
        m_Uid = uid;
        RefreshUI();
        if (mailList.Count > 0)
        {
            ClickMail(0);
        }
        m_Currency.SetUid(m_Uid);
    }

    private List<Proto_SC_MailInfo> GetData()
    {
        var list = Manager<ChatManager>.Instance.GetMailListByUID(m_Uid);
        // ChatManager's list is cut to its first 99 entries before sorting, so which mails remain
        // depends on ChatManager's order.
        if (list.Count > 99)
        {
            return list.GetRange(0, 99);
        }

        return list;
    }
    
    //点击道具预览
    private void OnClickItem(int id)
    {
        // id is the attachment index fixed when the slot was created, applied to nowMail, the mail
        // currently shown.
        var info = nowMail.Attach[id];
        if (info.Tp == 1)
        {
            Proto_ItemData itemData = info.Item;
            // Only byte-encoded items open the full item view with their parsed data. Other items
            // show the template for their Id.
            if (info.Asbyte)
            {
                itemData = NetManager.ReadMsg<Proto_ItemData>(info.Bitem.ToByteArray());
                Manager<ItemManager>.Instance.ShowItem(itemData, Vector2.zero, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
            }
            else
            {
                Manager<ItemManager>.Instance.ShowItemTemplate(itemData.Id);
            }
        }
        else if (info.Tp == 2)
        {
            Proto_PetInfo petData = info.Pet;
            // Pets open the info window only when byte-encoded. Otherwise a tip is shown.
            if (info.Asbyte)
            {
                petData = NetManager.ReadMsg<Proto_PetInfo>(info.Bpet.ToByteArray());
                Manager<PetManager>.Instance.ShowPetInfoWindow(petData);
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("该宠物不支持预览");
            }
        }
    }

#region 过期按钮显示

    private void OutTimeCallback(int index)
    {
        // Called by a list button with its index. Only the selected mail's buttons switch to
        // delete-only.
        if (index == nowSelectIndex)
        {
            m_Btn_Receive.gameObject.SetActive(false);
            m_Btn_DelMail.gameObject.SetActive(true);    
        }
    }

#endregion

    /// <summary>
    /// Starts at 0 so the first row is highlighted before any click.
    /// </summary>
    private int nowSelectIndex = 0;

    //点击邮件的某个信息处理
    private void ClickMail(int index)
    {
        // The selection is stored before any loading, so later refresh events and the expiry
        // callback use this index.
        nowSelectIndex = index;
        var itemData = mailList[index];
        // A mail with Isdata set is shown at once. Any other mail gets a read request and is not
        // shown here.
        if (itemData.Isdata)
        {
            // Redraws the visible rows so the select marker moves to the new index.
            m_MessageLoopView.RefreshAllShownItem();
            ShowMail(itemData);
        }
        else
        {
            Manager<ChatManager>.Instance.ProcessSendMail("读取邮件", itemData.Id,m_Uid);
        }

        if (index == 0)
        {
            // Selecting the first row scrolls the list back to the top.
            m_MessageLoopView.MovePanelToItemIndex(0,0);
        }
    }
 
}
