/*
 * Shows a pop-up card for another player, with social buttons (friend, chat, team, trade, PK,
 * guild, blacklist) and a second group of GM commands. Open stores the PlayerInfoData and the uid
 * whose friend lists are checked. OnShow then wires the buttons, picks which button group is
 * visible and calls RefreshUI, which places the card and sets button titles from the target's
 * Proto_PlayerInfo. The social-button handlers read m_Info and the titles RefreshUI wrote, send
 * requests through the managers, and end in OnClickClose, which runs the caller's hide callback
 * once. Update closes the card on a left click outside m_Obj_Main, and OnEvent redraws the health
 * icon when an injury update for the same player arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;

public partial class PlayerInfoPanel : UIPanel
{
    private CustomButton[] m_Btns;
    private CustomButton[] m_GmBtns;
    private Toggle[] m_TogTeams;

    /// <summary>
    /// Target player's record, copied from m_Data.info in RefreshUI; every click handler reads it,
    /// so they all assume RefreshUI has already run.
    /// </summary>
    Proto_PlayerInfo m_Info;
    private PlayerInfoData m_Data;
    RectTransform m_MainRect;
    /// <summary>
    /// Target player's uid, copied from m_Info in RefreshUI; the GM commands and friend requests
    /// send it.
    /// </summary>
    string Uid;
    /// <summary>
    /// Player whose friend and blacklist tables are looked up; Open sets it to the main player's
    /// uid when given an empty uid.
    /// </summary>
    string m_Uid;

    /// <summary>
    /// The panel lives on the Tips UI layer.
    /// </summary>
    public PlayerInfoPanel() : base(EUILayer.Tips)
    {

    }

    public void Open(PlayerInfoData info, string uid = "")
    {
        m_Data = info;
        m_Uid = string.IsNullOrEmpty(uid) ? PlayerDataHolder.MainPlayerUid : uid;

        // Hiding before Open keeps the card invisible until OnShow has positioned and filled it;
        // OnShow calls SetHide(false) as its last step.
        SetHide(true);
        Open();
    }

    protected override void OnShow()
    {
        m_MainRect = gameObject.GetComponent<RectTransform>();

        // Routes RoleManager events to OnEvent so injury updates can refresh the status icon while
        // the card is shown.
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnEvent));

        // Captured before RefreshUI moves the rect, so the ismid placement can put these anchors
        // and position back.
        backMin = m_MainRect.anchorMin;
        backMax = m_MainRect.anchorMax;
        backPos = m_MainRect.anchoredPosition;

        // Order is team size: RefreshUI turns on the first TeamNum entries of this array.
        m_TogTeams = new Toggle[5];
        m_TogTeams[0] = m_Tog_Team1;
        m_TogTeams[1] = m_Tog_Team2;
        m_TogTeams[2] = m_Tog_Team3;
        m_TogTeams[3] = m_Tog_Team4;
        m_TogTeams[4] = m_Tog_Team5;

        // A button's position here is the index OnClickAttrs receives, so this order must match
        // its switch cases (0 friend through 7 blacklist).
        m_Btns = new CustomButton[8];
        m_Btns[0] = m_Btn_AddFriend;
        m_Btns[1] = m_Btn_Private;
        m_Btns[2] = m_Btn_Team;
        m_Btns[3] = m_Btn_Transaction;
        m_Btns[4] = m_Btn_Pk;
        m_Btns[5] = m_Btn_Item;
        m_Btns[6] = m_Btn_AddGuild;
        m_Btns[7] = m_Btn_Blacklist;

        for (int i = 0; i < m_Btns.Length; i++)
        {
            // The for variable is shared by all iterations; without this copy every listener would
            // see its final value, 8, and hit the default case.
            int count = i;
            m_Btns[i].onClick.AddListener(() =>
            {
                OnClickAttrs(count);
            });
        }

        // Position in this array is the index OnClickGmBtns switches on.
        m_GmBtns = new CustomButton[] { m_Btn_GiveItem, m_Btn_GiveCoin, m_Btn_Warp, m_Btn_SeeInfo, m_Btn_ShutUp, m_Btn_KickOff, m_Btn_ShutUpInWorld, m_Btn_LockAccount };
        for (int i = 0; i < m_GmBtns.Length; i++)
        {
            int count = i;
            m_GmBtns[i].onClick.AddListener(() =>
            {
                OnClickGmBtns(count);
            });
        }
        // A gmMode of 999 shows only the normal-player group and hides the switch; any other value
        // shows the switch, and which group starts visible is left to the prefab.
        if (PlayerDataHolder.playerData.gmMode == 999)
        {
            m_Obj_NomalPlayer.SetActive(true);
            m_Obj_Gm.SetActive(false);
            m_Btn_Switch.gameObject.SetActive(false);
        }
        else
        {
            m_Btn_Switch.gameObject.SetActive(true);
        }


        m_Btn_Status.onClick.AddListener(() =>
        {
            // An Injury of 0 takes the else branch and only shows a tip that the target is
            // healthy.
            if (m_Info.Injury != 0)
            {
                Dictionary<int, MagicData> magicDatas = PlayerDataHolder.magicDatas;
                // Scans skill slots 0 to 14 and uses the first one that is in use with skillId
                // 224.
                for (int i = 0; i < 15; i++)
                {
                    MagicData magicData = magicDatas[i];
                    if (magicData == null)
                        continue;

                    if (magicData.useFlag == 1 && magicData.skillId == 224)
                    {
                        string responseString = "0";

                        // Ends as the index of the last tech in the unbroken run of used techs
                        // from index 0; for example Use flags true, true, false give "1", and a
                        // null or unused first tech leaves "0".
                        for (int j = 0; j < magicData.techs.Length; j++)
                        {
                            if (magicData.techs[j] == null || !magicData.techs[j].Use)
                            {
                                break;
                            }

                            responseString = j.ToString();
                        }
                        // The request carries the target uid, the skill slot and that tech index;
                        // the return sends at most one request and skips the no-skill tip below.
                        Proto_CS_SelectObj selectObj = new Proto_CS_SelectObj();
                        selectObj.Type = "使用治疗";
                        selectObj.Index = m_Info.Uid;
                        selectObj.Append1 = i.ToString();
                        selectObj.Append2 = responseString;
                        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_SELECTOBJ_FUNC, selectObj);
                        return;
                    }
                }

                Manager<NotifyManager>.Instance.Tip("你没有【治疗】技能哟！");
            }
            else
            {
                Manager<NotifyManager>.Instance.Tip("对方很健康哟！");
            }
        });

        m_Btn_Switch.onClick.AddListener(OnClickSwitch);
        NeedUpdate = true;
        RefreshUI();

        SetHide(false);
    }

    private Vector2 backMin;
    private Vector2 backMax;
    private Vector2 backPos;

    /// <summary>
    /// Caller's callback, taken from PlayerInfoData._callback in RefreshUI.
    /// </summary>
    private Action m_HideCallBack;
    protected override void OnDestroy()
    {
        m_HideCallBack = null;
        m_TogTeams = null;
        m_MainRect = null;
        m_Btns = null;
        m_Data = null;
    }

    private void OnClickClose()
    {
        // Clearing after the call means a later close, such as an outside click, cannot run the
        // callback again.
        m_HideCallBack?.Invoke();
        m_HideCallBack = null;
        Close();
    }

    private void OnClickAttrs(int index)
    {
        switch (index)
        {
            case 0:
                // Not yet a friend in m_Uid's table sends an add request; already a friend asks
                // for confirmation, and the card closes at once while the delete is sent only if
                // the box is confirmed.
                bool isContain = PlayerDataHolder.GetFriendInfoIndexByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_INDEX).ContainsKey(m_Info.Uid);

                if (!isContain)
                {
                    Manager<ChatManager>.Instance.ProcessSendFriend("添加好友", Uid, m_Uid);
                }
                else
                {
                    Manager<NotifyManager>.Instance.ShowMessageBox($"您确定要删除[{m_Info.Name}]好友吗？", "", () =>
                    {
                        Manager<ChatManager>.Instance.ProcessSendFriend("删除好友", Uid, m_Uid);
                    }, "删 除");

                    OnClickClose();
                    return;
                }
                break;
            case 1:
                // Opens the friend panel on this player, or, when it is already open, dispatches a
                // jump event to it instead; an open nearby panel is closed either way.
                FriendPanel friendPanel = UIManager.GetUIPanel<FriendPanel>();
                if (friendPanel.eUIState != EUIState.Open)
                {
                    friendPanel.Open(m_Info, m_Uid);
                }
                else
                {
                    Manager<ChatManager>.Instance.OnEvent.Dispatch(CHAT_TYPE_EVENT.JUMP_TO_FRIEND_MSG, m_Info);
                }
                NearbyPanel nearbyPanel = UIManager.GetUIPanel<NearbyPanel>();
                if (nearbyPanel.eUIState == EUIState.Open)
                {
                    nearbyPanel.Close();
                }
                break;
            case 2:
                Proto_CS_Team team = new Proto_CS_Team();
                // The request type follows the title RefreshUI wrote: only the exact invite title
                // (TeamNum 0) sends an invitation, any other title a join request.
                if (m_Btn_Team.Title.text == "邀请组队")
                {
                    team.Type = "邀请组队";
                    team.Id = m_Info.Uid;
                }
                else
                {
                    team.Type = "加入队伍";
                    team.Id = m_Info.Uid;
                }

                Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TEAM_FUNC, team);
                break;
            case 3:
                Manager<TradeManager>.Instance.Open(m_Info.Uid);
                break;
            case 4:
                // Mirrors the PK title from RefreshUI: not in battle with Btflg 1 sends a family
                // brawl, not in battle otherwise a PVP request, and in battle a request to watch.
                if (m_Info.BattleStatus == 0)
                {
                    if (m_Info.Btflg == 1)
                    {
                        Manager<FamilyManager>.Instance.SendFamilyBrawl("强制战斗", m_Info.Uid);
                    }
                    else
                    {
                        Manager<BattleManager>.Instance.SendCreatePvp(m_Info.Uid);
                    }
                }
                else
                {
                    Manager<BattleManager>.Instance.SendLookBattle(m_Info.Uid);
                }
                break;
            case 6:
                // Decided by the local player's family name, as the guild title is: with a family
                // it opens the target's family view, without one it applies to join the target's
                // family index.
                if (!string.IsNullOrEmpty(PlayerDataHolder.playerData.familyName))
                {
                    Manager<FamilyManager>.Instance.Open(m_Info.Family.Index.ToString());
                }
                else
                {
                    Manager<FamilyManager>.Instance.SendFamily("申请加入", 0, m_Info.Family.Index.ToString());
                }
                break;
            case 7:
                // Works opposite to the friend case: not yet blacklisted asks for confirmation and
                // closes at once; already blacklisted sends the same removal command as the friend
                // case, with no confirmation.
                isContain = PlayerDataHolder.GetFriendInfoIndexByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_BLACKLIST_INDEX).ContainsKey(m_Info.Uid);
                if (!isContain)
                {
                    Manager<NotifyManager>.Instance.ShowMessageBox($"您确定要拉黑[{m_Info.Name}]好友吗？", "", () =>
                    {
                        Manager<ChatManager>.Instance.ProcessSendFriend("拉黑好友", Uid, m_Uid);
                    }, "拉 黑"); ;
                    OnClickClose();
                    return;
                }
                else
                {
                    Manager<ChatManager>.Instance.ProcessSendFriend("删除好友", Uid, m_Uid);
                }
                break;
            default:
                break;
        }
        OnClickClose();
    }

    private void setMainRect(bool fixedpos, Vector2 pos, Vector2 min, Vector2 max)
    {
        // Pivot is set before anchoredPosition so pos is measured from the new pivot: centre (0.5,
        // 0.5) when fixedpos is set, top-left (0, 1) otherwise.
        m_MainRect.anchorMin = min;
        m_MainRect.anchorMax = max;
        if (fixedpos)
            m_MainRect.pivot = Vector2.one * .5f;
        else
            m_MainRect.pivot = Vector2.up;
        m_MainRect.anchoredPosition = pos;
    }

    private void RefreshUI()
    {
        PlayerInfoData info = m_Data;
        // The ismid case restores the anchors and position saved in OnShow and leaves the pivot as
        // it is; otherwise the data's pos, min and max place the card.
        if (info.ismid)
        {
            m_MainRect.anchorMin = backMin;
            m_MainRect.anchorMax = backMax;
            m_MainRect.anchoredPosition = backPos;
        }
        else
        {
            setMainRect(info.fixedpos, info.pos, info.min, info.max);
        }
        m_HideCallBack = info._callback;

        m_Info = info.info;
        Uid = m_Info.Uid;
        m_Com_PlayerHead.SetData(m_Info);
        m_Txt_Name.text = m_Info.Name;
        m_Txt_Profession.text = m_Info.Job;
        m_Txt_Guild.text = m_Info.Family.Name;
        // An online player shows their server line, for example Gmsvid 3 gives "3线"; Online of 0
        // or less shows the offline text.
        if (m_Info.Online > 0)
        {
            m_Txt_Route.text = string.Format("{0}线", m_Info.Gmsvid);
        }
        else
        {
            m_Txt_Route.text = "离线";
        }

        if (PlayerDataHolder.GetFriendInfoIndexByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_BLACKLIST_INDEX).ContainsKey(m_Info.Uid))
        {
            m_Btn_Blacklist.Title.text = "删除黑名单";
        }
        else
        {
            m_Btn_Blacklist.Title.text = "加黑名单";
        }

        if (PlayerDataHolder.GetFriendInfoIndexByUid(m_Uid, FRIEND_INFO_TYPE.FRIEND_INDEX).ContainsKey(m_Info.Uid))
        {
            m_Btn_AddFriend.Title.text = "删除好友";
        }
        else
        {
            m_Btn_AddFriend.Title.text = "添加好友";
        }

        if (m_Info.BattleStatus == 0)
        {
            if (m_Info.Btflg == 1)
            {
                m_Btn_Pk.Title.text = "家族PK";
            }
            else
            {
                m_Btn_Pk.Title.text = "PK切磋";
            }
        }
        else
        {
            m_Btn_Pk.Title.text = "观看战斗";
        }


        // TeamNum 0 hides the team row; otherwise, for example, TeamNum 3 turns toggles 1 to 3 on
        // and 4 to 5 off, and any value above 5 turns all five on.
        if (m_Info.TeamNum == 0)
        {
            m_Btn_Team.Title.text = "邀请组队";
            m_Obj_Teams.SetActive(false);
        }
        else
        {
            m_Btn_Team.Title.text = "申请组队";
            m_Obj_Teams.SetActive(true);
            for (int i = 0; i < m_TogTeams.Length; i++)
            {
                m_TogTeams[i].isOn = false;
                if (i + 1 <= m_Info.TeamNum)
                {
                    m_TogTeams[i].isOn = true;
                }
            }
        }

        // Depends on the local player's family, matching the branch in OnClickAttrs case 6.
        if (!string.IsNullOrEmpty(PlayerDataHolder.playerData.familyName))
        {
            m_Btn_AddGuild.Title.text = "查看公会";
        }
        else
        {
            m_Btn_AddGuild.Title.text = "加入公会";
        }

        // Icon chosen by PetManager from the injury value; OnEvent makes the same call with
        // updated values.
        m_Img_Status.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(m_Info.Injury));
    }

    private void OnEvent(ROLE_TYPE_EVENT type, object obj)
    {
        switch (type)
        {
            case ROLE_TYPE_EVENT.UPDATE_INJURY:
                Proto_SC_SelectObj selectObj = obj as Proto_SC_SelectObj;
                // Updates for any other player are ignored, so only the card's current target
                // changes the icon.
                if (selectObj.Index != m_Info.Uid)
                    return;
                m_Img_Status.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(selectObj.Injury));
                break;
        }
    }

    private void OnClickGmBtns(int index)
    {
        switch (index)
        {
            case 0:
                // Indices 0 to 2 open the small GM panel for the target and pass the button index
                // to it.
                UIManager.GetUIPanel<GMSmallPanel>().Open(Uid, index);
                break;
            case 1:
                UIManager.GetUIPanel<GMSmallPanel>().Open(Uid, index);
                break;
            case 2:
                UIManager.GetUIPanel<GMSmallPanel>().Open(Uid, index);
                break;
            case 3:
                // Indices 3 to 7 send text commands on the GM chat channel as the main player; 4
                // and 6 both use refuseChat with different numbers, and only the kick in 5 waits
                // for a confirmation.
                string command = $"lookPlayer {Uid}";
                Manager<ChatManager>.Instance.SendChatMessage(command, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, PlayerDataHolder.MainPlayerUid);
                break;
            case 4:
                string command1 = $"refuseChat {Uid} 3600";
                Manager<ChatManager>.Instance.SendChatMessage(command1, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, PlayerDataHolder.MainPlayerUid);
                break;
            case 5:
                Manager<NotifyManager>.Instance.ShowMessageBox("是否要踢该玩家下线?", "", () =>
                {
                    string command2 = $"kickPlayer {Uid}";
                    Manager<ChatManager>.Instance.SendChatMessage(command2, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, PlayerDataHolder.MainPlayerUid);
                });
                break;
            case 6:
                string command3 = $"refuseChat {Uid} 99999999";
                Manager<ChatManager>.Instance.SendChatMessage(command3, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, PlayerDataHolder.MainPlayerUid);
                break;
            case 7:
                string command4 = $"disableByCdkey {Uid}";
                Manager<ChatManager>.Instance.SendChatMessage(command4, PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_GM, PlayerDataHolder.MainPlayerUid);
                break;
            default:
                break;
        }
    }

    private void OnClickSwitch()
    {
        // Each group is inverted, so the two stay opposite only if they started opposite.
        m_Obj_Gm.SetActive(!m_Obj_Gm.activeSelf);
        m_Obj_NomalPlayer.SetActive(!m_Obj_NomalPlayer.activeSelf);
    }

    protected override void Update()
    {
        base.Update();

        // A left press outside m_Obj_Main's rect, tested against UICamera, closes the card;
        // presses inside it, including on its buttons, leave it open.
        if (gameObject.activeSelf && Input.GetMouseButtonDown(0) && !RectTransformUtility.RectangleContainsScreenPoint(m_Obj_Main.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
        {
            OnClickClose();
            return;
        }
    }
}
