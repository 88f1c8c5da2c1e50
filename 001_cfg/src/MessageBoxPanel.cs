/*
 * A top-layer message box that shows either a server message (Proto_SC_MessageBox) or a client
 * MessageBoxData. Open(obj, type) stores the source, then Open() runs OnShow, which wires the
 * buttons and calls RefershUI to fill the buttons, title, content and consume list. In server
 * mode, later NEW_MESSAGE events replace the server info and either close the box or refresh it.
 * Confirm and cancel send a reply through SendMessageBox. In server mode the consume list is built
 * from cloned Com_Money1/Com_Item templates, and the chosen entry is tracked in m_selectId. Client
 * mode only invokes the callbacks stored in the data.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using Hotfix.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageBoxPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/messageboxpanel.prefab";
    
    public ReferenceCollector collector;
    //窗口关闭按钮
    public CustomButton m_Btn_Bg;
    //标题
    public TextMeshProUGUI m_Txt_Title;
    //窗口关闭按钮
    public CustomButton m_Btn_Close;
    //提示内容
    public TextMeshProUGUI m_Txt_ContentSever;
    /// <summary>
    /// Client text field; SetContent shows either this or the server field.
    /// </summary>
    public TextMeshProUGUI m_Txt_ContentClient;
    //取消按钮
    public CustomButton m_Btn_Cancel;
    //确认按钮
    public CustomButton m_Btn_Confirm;
    //消耗物品
    public Com_Item m_Com_Item;
    //消耗货币
    public Com_Money1 m_Com_Money1;
    
    public ScrollRect m_Rollv_Consume;
    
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

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        
        var go = collector.ReferenceMap;
        m_Btn_Bg = go[0] as CustomButton;
        m_Txt_Title = go[1] as TextMeshProUGUI;
        m_Btn_Close = go[2] as CustomButton;
        m_Txt_ContentSever = go[3] as TextMeshProUGUI;
        m_Txt_ContentClient = go[4] as TextMeshProUGUI;
        m_Btn_Cancel = go[5] as CustomButton;
        m_Btn_Confirm = go[6] as CustomButton;

        // These wrappers are templates, and SetConsume clones their collector GameObjects for each
        // list entry.
        m_Com_Item = new Com_Item();
        m_Com_Item.InitGeneralObjects(go[7] as ExportUI);
        m_Com_Money1 = new Com_Money1();
        m_Com_Money1.InitGeneralObjects(go[8] as ExportUI);
        m_Rollv_Consume = go[9] as ScrollRect;
    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_Bg = null;
        m_Txt_Title = null;
        m_Btn_Close = null;
        m_Txt_ContentSever = null;
        m_Txt_ContentClient = null;
        m_Btn_Cancel = null;
        m_Btn_Confirm = null;
        m_Com_Item.ClearGeneralObjects();
        m_Com_Item = null;
        m_Com_Money1.ClearGeneralObjects();
        m_Com_Money1 = null;
        m_Rollv_Consume = null;
    }
    
    public MessageBoxPanel() : base(EUILayer.Top, EUIRepelType.None)
    {
    }

    /// <summary>
    /// -1 means nothing chosen, and server-mode submit is refused; 0 is set by SelectAll; any other
    /// value is the Select of the picked entry.
    /// </summary>
    private int m_selectId = -1;
    private string m_type;
    /// <summary>
    /// 0 accepts all entries together; 1 lets the player pick one through SelectOne.
    /// </summary>
    private int m_selectType;
    /// <summary>
    /// Widget wrappers added in the order of m_SeverInfo.Info, and SelectOne reads both lists with
    /// the same index.
    /// </summary>
    private List<object> ItemList;
    /// <summary>
    /// 打开
    /// </summary>
    public void Open(object _obj,MessageNotify type)
    {
        // Must be stored before Open(), because OnShow and every Set method branch on it.
        m_NotityType = type;
        if (type == MessageNotify.Server)
        {
            m_SeverInfo =  _obj as Proto_SC_MessageBox;
            m_type = m_SeverInfo.Type;
            m_selectType = m_SeverInfo.SelectType;
        }

        if (type == MessageNotify.Client)
        {
            m_ClientInfo = _obj as MessageBoxData;
        }
        Open();
    }

    private MessageNotify m_NotityType;
    protected override void OnShow()
    {
        // The handler is passed on through TrustEventHandle; only NEW_MESSAGE is handled.
        TrustEventHandle(Manager<NotifyManager>.Instance.OnEvent.Add(OnEvent));
        ItemList = new List<object>();
        m_Btn_Confirm.onClick.AddListener(OnSubmit);
        m_Btn_Cancel.onClick.AddListener(OnCancel);
        m_Btn_Close.onClick.AddListener(OnCancel);
        m_Btn_Bg.onClick.AddListener(OnCancel);
        // Button labels are found among the buttons' children and written by SetButtonText.
        confirmLabel = m_Btn_Confirm.GetComponentInChildren<TextMeshProUGUI>();
        cancelLabel = m_Btn_Cancel.GetComponentInChildren<TextMeshProUGUI>();
        // SetContent runs before SetConsume, so SetConsume can override the content visibility
        // when the server list is empty.
        RefershUI();
    }

    private void RefershUI()
    {
        SetButtonText();
        SetType();
        SetContent();
        SetTitle();
        SetConsume();
    }
    protected override void OnDestroy()
    {
        ItemList.Clear();
        ItemList = null;
        m_SeverInfo = null;
        m_currSelectInfo = null;
    }

    void OnEvent(NOTIFY_TYPE_EVENT type , object _obj)
    {
        if(type == NOTIFY_TYPE_EVENT.NEW_MESSAGE)
        {
            m_SeverInfo =  _obj as Proto_SC_MessageBox;
            // Rfclose closes the box at once without refreshing.
            if (m_SeverInfo.Rfclose)
            {
                Close();
                return;
            }
            // m_currSelectInfo is kept across the new message, so SetConsume tries to restore the
            // earlier choice by its Select value.
            m_type = m_SeverInfo.Type;
            m_selectType = m_SeverInfo.SelectType;
            RefershUI();
        }
    }

    protected void OnSubmit()
    {
        if (m_NotityType == MessageNotify.Server)
        {
            if (string.IsNullOrEmpty(m_type))
            {
                Manager<NotifyManager>.Instance.Tip("类型错误，请重试");
                return;
            }
            if (m_selectId == -1)
            {
                Manager<NotifyManager>.Instance.Tip("选择错误，请重试");
                return;
            }

            // Confirm sends flag 0 with the selected id, and the box stays open only when Noclose
            // is set.
            Manager<NotifyManager>.Instance.SendMessageBox(m_SeverInfo.KUid,m_type,0,m_selectId);
            if (!m_SeverInfo.Noclose)
            {
                Close();
            }
        }
        else if (m_NotityType == MessageNotify.Client)
        {
            m_ClientInfo._callback?.Invoke();
            Close();
        }
    }

    private void OnCancel()
    {
        if (m_NotityType == MessageNotify.Server)
        {
            if (string.IsNullOrEmpty(m_type))
            {
                Manager<NotifyManager>.Instance.Tip("类型错误，请重试");
                return;
            }
            // Cancel sends flag 1 with id 0; apart from the type-error return, every path then
            // closes.
            Manager<NotifyManager>.Instance.SendMessageBox(m_SeverInfo.KUid,m_type,1,0);
        }
        else if (m_NotityType == MessageNotify.Client)
        {
            m_ClientInfo._cancelcallback?.Invoke();
        }
        Close();
    }
    private void SetType()
    {
        MessageBoxType type = MessageBoxType.Confirm;
        if (m_NotityType == MessageNotify.Server)
        {
            // Btntype is cast straight to the enum; values other than Confirm or Hint leave button
            // visibility as it was.
            type = (MessageBoxType) m_SeverInfo.Btntype;
        }
        else if (m_NotityType == MessageNotify.Client)
        {
            type = m_ClientInfo.type;
        }
        switch (type)
        {
            case  MessageBoxType.Confirm:
                m_Btn_Confirm.gameObject.SetActive(true);
                m_Btn_Cancel.gameObject.SetActive(true);
                break;
            // Hint hides only cancel; confirm keeps whatever state it already had.
            case MessageBoxType.Hint:
                m_Btn_Cancel.gameObject.SetActive(false);
                break;
        }
    }
    private void SetTitle()
    {
        if (m_NotityType == MessageNotify.Server)
        {
            if (string.IsNullOrEmpty(m_SeverInfo.Title))
            {
                // Empty or null titles fall back to a default.
                m_Txt_Title.text = "温馨提示";
                return;
            }
            m_Txt_Title.text = m_SeverInfo.Title;
        }
        else if (m_NotityType == MessageNotify.Client)
        {
            if (string.IsNullOrEmpty(m_ClientInfo.title))
            {
                m_Txt_Title.text = "温馨提示";
                return;
            }
            m_Txt_Title.text = m_ClientInfo.title;
        }
    }
    private void SetContent()
    {
        if (m_NotityType == MessageNotify.Server)
        {
            m_Txt_ContentSever.gameObject.SetActive(true);
            m_Txt_ContentClient.gameObject.SetActive(false);
            // Server mode shows the consume list, though SetConsume may hide it again.
            m_Rollv_Consume.gameObject.SetActive(true);
            m_Txt_ContentSever.text = m_SeverInfo.Msg;
        }
        else if (m_NotityType == MessageNotify.Client)
        {
            m_Txt_ContentSever.gameObject.SetActive(false);
            m_Txt_ContentClient.gameObject.SetActive(true);
            m_Rollv_Consume.gameObject.SetActive(false);
            m_Txt_ContentClient.text = m_ClientInfo.msg;
        }
    }
    private void SetButtonText()
    {
        if (m_NotityType == MessageNotify.Server)
        {
            if (string.IsNullOrEmpty(m_SeverInfo.ConfirmName))
            {
                // Empty names fall back to default labels, the same in both modes.
                confirmLabel.text = "确 定";
            }
            else
            {
                confirmLabel.text = m_SeverInfo.ConfirmName;
            }

            if (string.IsNullOrEmpty(m_SeverInfo.CancelName))
            {
                cancelLabel.text = "取 消";
               
            }
            else
            {
                cancelLabel.text = m_SeverInfo.CancelName;
            }
        }
        else if (m_NotityType == MessageNotify.Client)
        {
            if (string.IsNullOrEmpty(m_ClientInfo.submitname))
            {
                confirmLabel.text = "确 定";
            }
            else
            {
                confirmLabel.text = m_ClientInfo.submitname;
            }
            if (string.IsNullOrEmpty(m_ClientInfo.cancelname))
            {
                cancelLabel.text = "取 消";
            }
            else
            {
                cancelLabel.text = m_ClientInfo.cancelname;
            }
        }
    }
    
    
    protected  TextMeshProUGUI confirmLabel;
    protected  TextMeshProUGUI cancelLabel;

    private Proto_SC_MessageBox m_SeverInfo; //从服务器来的信息
    private MessageBoxData m_ClientInfo;     //客户端内部的信息


    private void SetConsume()
    {
        if (m_NotityType == MessageNotify.Server)
        {
            RepeatedField<Proto_MessageBox> itemList = m_SeverInfo.Info;
            if (itemList.Count > 0)
            {
                // Old children and wrappers are removed before rebuilding, so a refresh does not
                // stack duplicates.
                m_Rollv_Consume.content.RemoveChildren();
                ItemList.Clear();
                m_Rollv_Consume.gameObject.SetActive(true);
                for (int i = 0; i < itemList.Count; i++)
                {
                    //货币
                    if (itemList[i].ItemType == 1)
                    {
                        // The clone is parented under the scroll content and activated explicitly
                        // after wrapping.
                        GameObject go = GameObject.Instantiate(m_Com_Money1.collector.gameObject,m_Rollv_Consume.content);
                        Com_Money1 com_money1 = new Com_Money1();
                        com_money1.InitGeneralObjects(go);
                        com_money1.collector.gameObject.SetActive(true);
                        com_money1.SetData(m_SeverInfo.KUid,itemList[i],i);
                        com_money1.SetOnClickCallback(OnClickItemCallBack);
                        ItemList.Add(com_money1);
                    }

                    //物品
                    if (itemList[i].ItemType == 2)
                    {
                        GameObject go = GameObject.Instantiate(m_Com_Item.collector.gameObject,m_Rollv_Consume.content);
                        Com_Item com_item = new Com_Item();
                        com_item.InitGeneralObjects(go);
                        com_item.collector.gameObject.SetActive(true);
                        com_item.SetData(itemList[i],i);
                        com_item.SetOnClickCallback(OnClickItemCallBack);
                        ItemList.Add(com_item);
                    }
                    
                }
            }
            else
            {
                // With no entries, the message moves to the client text field and the list is
                // hidden.
                m_Txt_ContentSever.gameObject.SetActive(false);
                m_Txt_ContentClient.gameObject.SetActive(true);
                m_Rollv_Consume.gameObject.SetActive(false);
                m_Txt_ContentClient.text = m_SeverInfo.Msg;
            }

            // Example: three entries, selectType 1 and no earlier choice: the first entry is
            // highlighted and m_selectId becomes Info[0].Select.
            if (m_selectType == 0)
            {
                SelectAll();
            }
            else
            {
                if (m_currSelectInfo != null)
                {
                    // Reset first, so if the earlier choice's Select matches no new entry,
                    // m_selectId stays -1 and submit is refused.
                    m_selectId = -1;
                    SelectOne(m_currSelectInfo,0);
                }
                else if (itemList.Count > 0)
                {
                    SelectOne(m_SeverInfo.Info[0],0);
                }
            }
        }
    }

    void SelectAll()
    {
        // 0 stands for the whole set.
        m_selectId = 0;
    }
    void SelectOne(Proto_MessageBox rInfo,int Index)
    {
        // Only single-select mode changes the selection; in other modes clicks leave it alone.
        if (m_selectType == 1 && rInfo != null)
        {
            for (int i = 0; i < ItemList.Count; i++)
            {
                if (m_SeverInfo.Info[i].ItemType == 1)
                {
                    var list = ItemList[i] as Com_Money1;

                    // Matching is by Select value, so every entry sharing that value is
                    // highlighted and the rest are cleared.
                    if (rInfo.Select == m_SeverInfo.Info[i].Select)
                    {
                        list.m_Img_Select.gameObject.SetActive(true);
                        m_selectId = rInfo.Select;
                    }
                    else
                    {
                        list.m_Img_Select.gameObject.SetActive(false);
                    }
                }
                
                if (m_SeverInfo.Info[i].ItemType == 2)
                {
                    var list = ItemList[i] as Com_Item;

                    if (rInfo.Select == m_SeverInfo.Info[i].Select)
                    {
                        list.m_Obj_Select.SetActive(true);
                        m_selectId = rInfo.Select;
                    }
                    else
                    {
                        list.m_Obj_Select.SetActive(false);
                    }
                }
            } 
            // Remembered so a NEW_MESSAGE refresh can restore it.
            m_currSelectInfo = rInfo;
        }
    }
    
    private Proto_MessageBox m_currSelectInfo;
    /// <summary>
    /// Both widget types report clicks here, and item entries also open their detail popup at a
    /// fixed offset.
    /// </summary>
    void OnClickItemCallBack(Proto_MessageBox rInfo,int Index)
    {
        SelectOne(rInfo,Index);
        if (rInfo.ItemType == 2)
        {
            //显示物品详情
            Manager<ItemManager>.Instance.ShowItemTemplate(rInfo.Item.Id,new Vector2(-473.6f,0),new Vector2(0.5f,0.5f) , new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f)  , null, false);
        }
    }
}
