/*
 * Represents one member slot of the team list. It fills the head, name, job, health icon and
 * leader marker from a Proto_TeamInfo. When its root button is clicked, it works out which team
 * operations the local player may apply to this member and reports them, with the member's Uid, to
 * the callback given in SetData. SetEmpty hides the slot entirely.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_TeamItem : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/missionsidebarpanel/com_teamitem.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Info;
    public GameObject m_Obj_Select;
    public Com_PlayerHead m_Com_PlayerHead;
    public Image m_Img_Status;
    public TextMeshProUGUI m_Txt_Name;
    public Image m_Img_Health;
    public TextMeshProUGUI m_Txt_Job;
    public GameObject m_Obj_Add;

    /// <summary>
    /// Button on the slot's own root object; a click anywhere on the slot triggers OnChangeTeam.
    /// </summary>
    Button Button;
    Action<TEAM_OPERATION_TYPE, string> m_Callback;
    public string Uid;
    void OnInit()
    {
        Button = collector.GetComponent<Button>();
        Button.onClick.AddListener(OnChangeTeam);
        // The selection highlight starts off; Com_Team switches it on and off afterwards.
        m_Obj_Select.SetActive(false);
    }
    void OnClear()
    {
        Button.onClick.RemoveListener(OnChangeTeam);
        Button = null;
        m_Callback = null;
        Uid = "";
    }

    public string GetResPath() { return RESPATH; }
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
        {
            m_Obj_Info = objs[0] as GameObject;
            m_Obj_Select = objs[1] as GameObject;
            {
                m_Com_PlayerHead = new Com_PlayerHead();
                m_Com_PlayerHead.InitGeneralObjects(objs[2] as ExportUI);
            }
            m_Img_Status = objs[3] as Image;
            m_Txt_Name = objs[4] as TextMeshProUGUI;
            m_Img_Health = objs[5] as Image;
            m_Txt_Job = objs[6] as TextMeshProUGUI;
            m_Obj_Add = objs[7] as GameObject;
        }
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        {
            m_Obj_Info = null;
            m_Obj_Select = null;
            {
                m_Com_PlayerHead.ClearGeneralObjects();
                m_Com_PlayerHead = null;
            }
            m_Img_Status = null;
            m_Txt_Name = null;
            m_Img_Health = null;
            m_Txt_Job = null;
            m_Obj_Add = null;
        }
    }

    /// <summary>
    /// 切换队伍按钮
    /// </summary>
    void OnChangeTeam()
    {
        //自己是队长
        TEAM_OPERATION_TYPE type = TEAM_OPERATION_TYPE.NONE;
        // teamData[0] is read as the leader, so the local player is leader when their Uid matches
        // slot 0. Every branch adds at least one flag: leader on self gets setup, dismiss and
        // overlap; leader on another gets TEAM_KICK and TEAM_LEADER; member on self gets leave;
        // member on another gets info. For example, a member clicking the leader's slot gets
        // TEAM_INFO only.
        if (PlayerDataHolder.MainPlayerUid == PlayerDataHolder.teamData[0].Player.Uid)
        {
            if (PlayerDataHolder.MainPlayerUid == Uid)
            {
                type |= TEAM_OPERATION_TYPE.TEAM_SETUP;
                type |= TEAM_OPERATION_TYPE.TEAM_SETUP;
                type |= TEAM_OPERATION_TYPE.TEAM_DISMISS;
                type |= TEAM_OPERATION_TYPE.TEAM_OVERLAP;
            }
            else
            {
                type |= TEAM_OPERATION_TYPE.TEAM_KICK;
                type |= TEAM_OPERATION_TYPE.TEAM_LEADER;
            }
        }
        else
        {
            if (Uid == PlayerDataHolder.MainPlayerUid)
            {
                type |= TEAM_OPERATION_TYPE.TEAM_LEAVE;
            }
            else
            {
                type |= TEAM_OPERATION_TYPE.TEAM_INFO;
            }
        }
        // SetData must have supplied the callback before the slot is clicked.
        m_Callback(type, Uid);
    }

    /// <summary>
    /// Called by Com_Team only for entries with UseFlag 1. It reactivates the slot, which SetEmpty
    /// may have hidden, and stores the callback and Uid used by OnChangeTeam.
    /// </summary>
    public void SetData(Proto_TeamInfo info, Action<TEAM_OPERATION_TYPE, string> _callback)
    {
        collector.gameObject.SetActive(true);
        m_Callback = _callback;
        Uid = info.Player.Uid;

        m_Obj_Info.SetActive(true);
        m_Obj_Add.SetActive(false);
        m_Com_PlayerHead.SetData(info.Player);
        m_Txt_Name.text = info.Player.Name;
        m_Img_Health.gameObject.SetActive(true);
        // PetManager chooses the health sprite from the player's Injury value.
        m_Img_Health.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Player.Injury));

        // The status image marks the leader and is shown only when this entry's Uid equals the Uid
        // in teamData[0].
        bool isLeader = PlayerDataHolder.teamData[0].Player.Uid == info.Player.Uid;
        m_Img_Status.gameObject.SetActive(isLeader);
        m_Txt_Job.text = info.Player.Job;
    }
    
    public void SetEmpty()
    {
        collector.gameObject.SetActive(false);
    }
}
