/*
 * Builds one line of rich text for a server tooltip message and shows it in a TextMeshPro label,
 * with fades tracked so they can be cancelled later. InitGeneralObjects pulls the container object
 * and label out of a ReferenceCollector and creates the tween list, so it must run before DOFade
 * or TweenKill; ClearGeneralObjects kills the tweens and drops every reference. SetData picks a
 * format by message type, uses SetType for the leading operation phrase, and looks up inline
 * sprite indices in ChatManager's dictionaries, switching the label's sprite asset to match. The
 * messagetype flag adds an indent and a fixed start position and forces an immediate mesh rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using MOBA.Database;
using PROTOTYPE;

using DG;
using DG.Tweening;

using Moli;
public class Com_Message: IUIGeneral
{
    /// <summary>
    /// Fades started through DOFade; null until InitGeneralObjects runs and null again after
    /// ClearGeneralObjects.
    /// </summary>
    private List<Tween> m_Tweens;
    #region 成员变量
    #endregion
    #region 面板变量
    public const string RESPATH = "assets/res/prefabs/ui/common/com_message.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_None;
    public TextMeshProUGUI m_Txt_None;
    #endregion
    #region 面板方法
    #endregion
    #region 自身方法
    /// <summary>
    /// Returns the name followed by a verb for the operation code: 0 obtained, 1 deducted, 2
    /// lacking, 3 discarded. Any other code returns an empty string, so the message then starts
    /// with the sprite or item part. With messagetype true the TextMeshPro indent and position tags
    /// come first, e.g. type 1 with name "A" gives "&lt;indent=6px&gt;&lt;pos=80px&gt;A扣除".
    /// </summary>
    private string SetType(int type, bool messagetype, string name)
    {
        string returnStr = "";
        switch (type)
        {
            case 0:
                {
                    if (messagetype)
                    {
                        returnStr = "<indent=6px><pos=80px>"+name+"获得";
                    }
                    else
                    {
                        returnStr = name + "获得";
                    }
                }
                break;
            case 1:
                {
                    if (messagetype)
                    {
                        returnStr = "<indent=6px><pos=80px>"+name+"扣除";
                    }
                    else
                    {
                        returnStr = name + "扣除";
                    }                    
                }
                break;
            case 2:
                {
                    if (messagetype)
                    {
                        returnStr = "<indent=6px><pos=80px>" + name + "缺少";
                    }
                    else
                    {
                        returnStr = name + "缺少";
                    }
                }
                break;
            case 3:
                {
                    if (messagetype)
                    {
                        returnStr = "<indent=6px><pos=80px>" + name + "丢弃";
                    }
                    else
                    {
                        returnStr = name + "丢弃";
                    }
                }
                break;
        }
        return returnStr;
    }
    /// <summary>
    /// With flg true every tracked tween is killed before the list is emptied; with flg false the
    /// list is only emptied, so those tweens keep running but can no longer be stopped from here.
    /// </summary>
    public void TweenKill(bool flg)
    {
        if(flg)
        {
            for(int i = 0; i < m_Tweens.Count; i++)
            {
                m_Tweens[i].Kill();
            }
        }
        m_Tweens.Clear();
    }
    public void DOFade(float endValue, float duration)
    {
        // DOTween's DOFade animates the label's alpha to endValue over duration seconds; the
        // returned tween is kept so TweenKill or ClearGeneralObjects can stop it.
        m_Tweens.Add(m_Txt_None.DOFade(endValue, duration));
    }
    //message 是否是消息提示
    public void SetData(Proto_SC_ToolTip info, bool messagetype)
    {
        // Replaces the message's KUid with the local player's uid whenever one is known, which
        // changes the caller's object; the pet and skill branches below look up their lists with
        // that uid.
        if (!string.IsNullOrEmpty(PlayerDataHolder.MainPlayerUid))
        {
            info.KUid = PlayerDataHolder.MainPlayerUid;
        }
        // The object is shown before formatting, so an unhandled message type leaves it visible
        // with whatever text it already had.
        m_Obj_None.SetActive(true);  
        string resName, expstr;
        switch (info.Type)
        {
            case PROTO_MESSAGETIP_TYPE.PROTO_MESSAGETIP_TYPE_NONE:
                if (messagetype)
                {
                    // indent and pos are TextMeshPro rich text tags; ForceMeshUpdate rebuilds the
                    // text geometry now rather than at the next canvas update, so the new layout
                    // is available straight away.
                    m_Txt_None.text = "<indent=6px><pos=80px>"+info.Message;
                    m_Txt_None.ForceMeshUpdate();
                }
                else
                {
                    m_Txt_None.text = info.Message;
                }
                m_Txt_None.color = Color.white;
                break;
            case PROTO_MESSAGETIP_TYPE.PROTO_MESSAGETIP_TYPE_ITEM:
                {
                    m_Txt_None.color = Color.white;
                    m_Txt_None.text = "";
                   
                    // Item icons are keyed by the grano number as a string, and the dictionary
                    // value is the sprite index inside ItemAsset; the label's sprite asset is
                    // switched so the <sprite=N> tag resolves against it.
                    if (Manager<ChatManager>.Instance.ItemAssetDic.ContainsKey(info.Item.Grano.ToString()))
                    {
                        m_Txt_None.spriteAsset = Manager<ChatManager>.Instance.ItemAsset;
                        // Example: operation 0, name "A", sprite index 5, item name "B" and count
                        // 3 give "A获得<sprite=5><color=#90ec70>B</color>*3".
                        m_Txt_None.text = string.Format("{0}<sprite={1}><color=#90ec70>{2}</color>*{3}",
                            SetType(info.Item.Operation, messagetype, info.Name),
                            Manager<ChatManager>.Instance.ItemAssetDic[info.Item.Grano.ToString()],
                            info.Item.Name,
                            info.Item.Num
                            );
                    }
                    else
                    {
                        // Without a known icon the same text is built without the sprite tag.
                        m_Txt_None.text = string.Format("{0}<color=#90ec70>{1}</color>*{2}",
                        SetType(info.Item.Operation, messagetype, info.Name),
                        info.Item.Name,
                        info.Item.Num
                        );
                    }
                
                    if (messagetype)
                    {
                        m_Txt_None.ForceMeshUpdate();
                    }
                }          
                break;
            case PROTO_MESSAGETIP_TYPE.PROTO_MESSAGETIP_TYPE_PET:
                {
                    m_Txt_None.color = Color.white;
                    m_Txt_None.text = "";                    
                    // Pets follow the item pattern, but with PetAsset and without a count.
                    if (Manager<ChatManager>.Instance.PetAssetDic.ContainsKey(info.Pet.Grano.ToString()))
                    {
                        m_Txt_None.spriteAsset = Manager<ChatManager>.Instance.PetAsset;
                        m_Txt_None.text = string.Format("{0}<sprite={1}><color=#90ec70>{2}</color>",
                            SetType(info.Pet.Operation, messagetype, info.Name),
                            Manager<ChatManager>.Instance.PetAssetDic[info.Pet.Grano.ToString()],
                            info.Pet.Name
                            );
                    }
                    else
                    {
                        m_Txt_None.text =SetType(info.Pet.Operation, messagetype, info.Name) + "<color=#90ec70>" + info.Pet.Name+"</color>";
                    }
                    if (messagetype)
                    {
                        m_Txt_None.ForceMeshUpdate();
                    }
                }
                break;
            case PROTO_MESSAGETIP_TYPE.PROTO_MESSAGETIP_TYPE_CURRENCY:
                {
                    m_Txt_None.color = Color.white;
                    m_Txt_None.text = "";                    
                    // The currency type is mapped to a resource name by RoleManager, and that name
                    // keys OtherAssetDic; the amount takes the place of the item name.
                    resName = Manager<RoleManager>.Instance.GetCurrenyResName(info.Currency.Ctype);
                    if (Manager<ChatManager>.Instance.OtherAssetDic.ContainsKey(resName))
                    {
                        m_Txt_None.spriteAsset = Manager<ChatManager>.Instance.OtherAsset;
                        m_Txt_None.text = string.Format("{0}<sprite={1}><color=#90ec70>{2}</color>",
                            SetType(info.Currency.Operation, messagetype, info.Name),
                            Manager<ChatManager>.Instance.OtherAssetDic[resName],
                            info.Currency.Num
                            );
                    }
                    else
                    {
                        m_Txt_None.text = string.Format("{0}<color=#90ec70>{1}</color>",
                        SetType(info.Currency.Operation, messagetype, info.Name),
                        info.Currency.Num);
                    }
                    if (messagetype)
                    {
                        m_Txt_None.ForceMeshUpdate();
                    }
                }          
                break;
            case PROTO_MESSAGETIP_TYPE.PROTO_MESSAGETIP_TYPE_EXP:
                {
                    m_Txt_None.color = Color.white;
                    m_Txt_None.text = "";
                    // Every experience branch uses the role experience icon from OtherAsset, so
                    // the sprite asset is set unconditionally. The icon_roleexp key must be
                    // present, since the dictionary indexer throws when a key is missing.
                    m_Txt_None.spriteAsset = Manager<ChatManager>.Instance.OtherAsset;
                    expstr = "";
                    // An unlisted experience type leaves expstr empty, so the label ends up blank.
                    switch (info.Exp.Type)
                    {
                        case PROTO_EXP_TYPE.PROTO_EXP_TYPE_PLAYER:
                            if (messagetype)
                            {
                                expstr = string.Format("<indent=6px><pos=80px>您获得<color=#90ec70>{0}</color>", info.Exp.Total);
                            }
                            else
                            {
                                expstr = string.Format("您获得<color=#90ec70>{0}</color>", info.Exp.Total);
                            }
                            expstr += string.Format("<sprite={0}>", Manager<ChatManager>.Instance.OtherAssetDic["icon_roleexp"]);
                            // Ex is treated as the bonus part of Total: the multiplier is Total
                            // divided by the base, Total minus Ex. Example: Total 150 and Ex 50
                            // give 150/100 = 1.5, shown as "1.5" by the F1 format.
                            if (info.Exp.Ex > 0)
                            {
                                float num = (float)info.Exp.Total / (float)(info.Exp.Total - info.Exp.Ex);
                                expstr += string.Format("[<color=#90ec70>{0:F1}</color>倍经验]", num);
                            }
                            break;
                        case PROTO_EXP_TYPE.PROTO_EXP_TYPE_PET:
                            {
                                // Exp.Index selects the pet in the list for KUid, so it must be
                                // within that list's range.
                                var alPet = PlayerDataHolder.GetPetDatasFromUid(info.KUid);
                                if (messagetype)
                                {
                                    expstr = string.Format("<indent=6px><pos=80px><color=#90ec70>{0}</color>获得了<color=#90ec70>{1}</color>", alPet[info.Exp.Index].data.Name, info.Exp.Total);
                                }
                                else
                                {
                                    expstr = string.Format("<color=#90ec70>{0}</color>获得了<color=#90ec70>{1}</color>", alPet[info.Exp.Index].data.Name, info.Exp.Total);
                                }
                                expstr += string.Format("<sprite={0}>", Manager<ChatManager>.Instance.OtherAssetDic["icon_roleexp"]);
                                if (info.Exp.Ex > 0)
                                {
                                    float num = (float)info.Exp.Total / (float)(info.Exp.Total - info.Exp.Ex);
                                    expstr += string.Format("[<color=#90ec70>{0:F1}</color>倍经验]", num);
                                }
                            }
                            break;
                        case PROTO_EXP_TYPE.PROTO_EXP_TYPE_SKILL:
                            {
                                // Skill entries come from GetMagicDatasFromUid and expose their
                                // name directly rather than through data.
                                var alPet = PlayerDataHolder.GetMagicDatasFromUid(info.KUid);
                                if (messagetype)
                                {
                                    expstr = string.Format("<indent=6px><pos=80px><color=#90ec70>{0}</color>获得了<color=#90ec70>{1}</color>", alPet[info.Exp.Index].name,info.Exp.Total);
                                }
                                else
                                {
                                    expstr = string.Format("<color=#90ec70>{0}</color>获得了<color=#90ec70>{1}</color>", alPet[info.Exp.Index].name, info.Exp.Total);
                                }
                                expstr += string.Format("<sprite={0}>", Manager<ChatManager>.Instance.OtherAssetDic["icon_roleexp"]);
                                if (info.Exp.Ex > 0)
                                {
                                    float num = (float)info.Exp.Total / (float)(info.Exp.Total - info.Exp.Ex);
                                    expstr += string.Format("[<color=#90ec70>{0:F1}</color>倍经验]", num);
                                }
                            }
                            break;
                    }
                    m_Txt_None.text = expstr;
                    if (messagetype)
                    {
                        m_Txt_None.ForceMeshUpdate();
                    }
                }
                break;
            case PROTO_MESSAGETIP_TYPE.PROTO_MESSAGETIP_TYPE_LEVELUP:
                {
                    m_Txt_None.color = Color.white;
                    // The level-up branches neither clear the text nor change the sprite asset,
                    // and an unlisted type leaves the previous text in place.
                    switch (info.Levelup.Type)
                    {
                        case PROTO_EXP_TYPE.PROTO_EXP_TYPE_PLAYER:
                            {
                                if (messagetype)
                                {
                                    m_Txt_None.text = string.Format("<indent=6px><pos=80px>您的等级提升到了<color=#90ec70>{0}</color>级", info.Levelup.Level);
                                    m_Txt_None.ForceMeshUpdate();
                                }
                                else
                                {
                                    m_Txt_None.text = string.Format("您的等级提升到了<color=#90ec70>{0}</color>级", info.Levelup.Level);
                                }
                            }
                            break;
                        case PROTO_EXP_TYPE.PROTO_EXP_TYPE_PET:
                            {
                                // Levelup.Index indexes the pet list in the same way as Exp.Index
                                // above.
                                var alPet = PlayerDataHolder.GetPetDatasFromUid(info.KUid);
                                if (messagetype)
                                {
                                    m_Txt_None.text = string.Format("<indent=6px><pos=80px><color=#90ec70>{0}</color>的等级提升到了<color=#90ec70>{1}</color>级", alPet[info.Levelup.Index].data.Name, info.Levelup.Level);
                                    m_Txt_None.ForceMeshUpdate();
                                }
                                else
                                {
                                    m_Txt_None.text = string.Format("<color=#90ec70>{0}</color>的等级提升到了<color=#90ec70>{1}</color>级", alPet[info.Levelup.Index].data.Name, info.Levelup.Level);
                                }
                            }
                            break;
                        case PROTO_EXP_TYPE.PROTO_EXP_TYPE_SKILL:
                            {
                                var alPet = PlayerDataHolder.GetMagicDatasFromUid(info.KUid);
                                if (messagetype)
                                {
                                    m_Txt_None.text = string.Format("<indent=6px><pos=80px><color=#90ec70>{0}</color>的等级提升到了<color=#90ec70>{1}</color>级", alPet[info.Levelup.Index].name,  info.Levelup.Level);
                                    m_Txt_None.ForceMeshUpdate();
                                }
                                else
                                {
                                    m_Txt_None.text = string.Format("<color=#90ec70>{0}</color>的等级提升到了<color=#90ec70>{1}</color>级", alPet[info.Levelup.Index].name, info.Levelup.Level);
                                }
                            }
                            break;
                    }
                }
                break;
        }
    }
    #endregion
    #region UI持有对象的方法
    private void OnInit()
    {
        m_Tweens = new List<Tween>();
    }    
    private void OnClear()
    {
        // Every tracked tween is killed before the list is dropped, so no fade keeps writing to a
        // label that is about to be released.
        for (int i = 0; i < m_Tweens.Count; i++)
        {
            m_Tweens[i].Kill();
        }
        m_Tweens.Clear();
        // m_Tweens becomes null here, so InitGeneralObjects has to run again before DOFade or
        // TweenKill.
        m_Tweens = null;
    }
    public string GetResPath()
    {
        return RESPATH;
    }
    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, which also leaves the tween list
    /// uncreated.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
        {
            InitGeneralObjects(rc);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        // The ReferenceMap order is fixed: slot 0 holds the container object and slot 1 the label.
        // 'as' yields null if a slot holds another type.
        m_Obj_None = refs[0] as GameObject;
        m_Txt_None = refs[1] as TextMeshProUGUI;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        // Tweens are stopped before the label reference is cleared.
        OnClear();
        collector = null;
        m_Obj_None = null;
        m_Txt_None = null;
    }
    #endregion
}
