/*
 * Keeps the client's view of the team and of multi-controlled characters in step with the server.
 * OnInit registers handlers for four team protocols and an enter-game listener, and OnDestroy
 * removes each one, so OnInit must run before any handler or query. Team messages are written into
 * PlayerDataHolder.teamData and mirrored onto scene characters: the main player through
 * PlayerManager, other members through their CharacterEntity when loaded. Each update then
 * rebuilds TeamObjs and raises a PartyInfo refresh. Multi-control data is cached in MultiInfo for
 * the lookup and count helpers.
 */
using System.Collections.Generic;
using Hotfix.Core;
using UnityEngine;
public class TeamManager:Manager<TeamManager>
{
    public MEvent<TEAM_TYPE_EVENT, object> OnEvent;
    /// <summary>
    /// Last multi-control message, replaced whole by OnMultiCallback. It stays null until the first
    /// one arrives, which OnEnrerGameEvent uses to decide whether to ask for it.
    /// </summary>
    public Proto_SC_Multi MultiInfo;
    public Dictionary<int,string> MulitObjindex;//key objindex value uid
    /// <summary>
    /// Rebuilt on every team update by RefreshTeamData. Keys are object indices of other members
    /// with a loaded character, and values are always true. It is empty unless the main player
    /// holds slot 0.
    /// </summary>
    public Dictionary<int, bool> TeamObjs;
    public bool IsRefreshPos = false;
    /// <summary>
    /// Kept so OnDestroy can remove exactly the EnrerGame listener added in OnInit.
    /// </summary>
    private MEventHandle m_EventHandle;
    /// <summary>
    /// Checked and reset to false by CheckDropOutAutoBattle when a member leaves during an
    /// encounter.
    /// </summary>
    public bool isAutoBttle = false;
    #region init
    protected override void OnInit()
    {
        base.OnInit();
        OnEvent = MEvent<TEAM_TYPE_EVENT, object>.Create();
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TEAMCONFIG_FUNC, OnTeamConfigCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_MULTI_FUNC, OnMultiCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_TEAM_FUNC, OnTeamCallback);
        Manager<NetManager>.Instance.Register(LSSPROTO.LSSPROTO_OPERATION_TEAM_FUNC, OnOperationTeamCallback);
        MulitObjindex = new Dictionary<int, string>();
        TeamObjs = new Dictionary<int, bool>();
        m_EventHandle = SingletonExt<EventCenter>.Instance.EnrerGame.Add(OnEnrerGameEvent);
    }
    protected override void OnDisConnect()
    {
        
    }
    protected override void OnDestroy()
    {
        SingletonExt<EventCenter>.Instance.EnrerGame.Remove(m_EventHandle);
        m_EventHandle = null;
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TEAMCONFIG_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_MULTI_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_TEAM_FUNC);
        Manager<NetManager>.Instance.Unregister(LSSPROTO.LSSPROTO_OPERATION_TEAM_FUNC);
        MulitObjindex.Clear();
        MulitObjindex = null;
        TeamObjs.Clear();
        TeamObjs = null;
        OnEvent.Destroy();
        OnEvent = null;
    }
    /// <summary>
    /// Asks for multi-control data only on the BACK entry type and only while MultiInfo is still
    /// null; once a reply is cached, later BACK entries send nothing.
    /// </summary>
    private void OnEnrerGameEvent(ENRER_GAME_TYPE type) {
        if (type == ENRER_GAME_TYPE.BACK) {
            if (MultiInfo == null) {
                SendMulti("获取多控");
            }
        }
    }
    #endregion

    #region update
    /// <summary>
    /// Keeps at most one object index per uid. Keys now mapped to uid are gathered first and
    /// removed after the loop, because a Dictionary can't be changed while it is enumerated.
    /// Example: {3:"a", 4:"a", 5:"b"} with ("a", 7) becomes {5:"b", 7:"a"}. If objindex already
    /// maps to another uid, that entry is overwritten.
    /// </summary>
    public void AddMulitObjindex(string uid, int objindex) {
        List<int> indexs = new List<int>();
        foreach (var item in MulitObjindex)
        {
            if (item.Value == uid) {
                indexs.Add(item.Key);
            }
        }
        foreach (var item1 in indexs)
        {
            MulitObjindex.Remove(item1);
        }
        MulitObjindex[objindex] = uid;
    }
    /// <summary>
    /// Request 1 with result 1 marks the main player as in a party; request 0 with result 1 clears
    /// the party flag and every slot. Any other pair changes nothing locally, yet the PartyInfo
    /// refresh for KUid is still raised.
    /// </summary>
    private void OnOperationTeamCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_OperationTeam>(data, null);
        var type = msg.Request;
        var result = msg.Result;
        if (type == 1&& result == 1)
        {
            Manager<PlayerManager>.Instance.SetPlayerParty();

        }else if (type == 0&& result == 1)
        {
            PlayerDataHolder.partyModeFlag = false;
            ClearPartyInfos();
        }

        PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, msg.KUid);

    }
    /// <summary>
    /// Empties all five slots and removes party visuals for each slot in use: the main player
    /// through PlayerManager, other members through their CharacterEntity when loaded. Null slots
    /// are skipped, and teamData must have at least five entries.
    /// </summary>
    public void ClearPartyInfos() {
        var player = PlayerDataHolder.playerData;
        for (int i = 0; i < 5; i++)
        {
            var partyInfo = PlayerDataHolder.teamData[i];
            if (partyInfo != null)
            {
                EntityBase entity;
                // TryGetValue leaves entity null when the object isn't in the scene, so the
                // character branch below is skipped.
                EntityContainer.entities.TryGetValue(partyInfo.ObjIndex, out entity);
                if (partyInfo.UseFlag != 0)
                {
                    if (partyInfo.ObjIndex == player.objindex)
                    {
                        Manager<PlayerManager>.Instance.ClearPlayerParty();
                    }
                    else if (entity != null && entity is CharacterEntity)
                    {
                        CharacterEntity character = entity as CharacterEntity;
                        character.CloseOcclusionShowEffect();
                        character.ClearParty();
                    }
                }
                // Unused slots are zeroed too, so afterwards every non-null slot reads as empty.
                partyInfo.UseFlag = 0;
                partyInfo.ObjIndex = 0;
                PlayerDataHolder.teamData[i] = partyInfo;
            }
        }
        //退出队伍 如果玩家跟随中 停止跟随
        Manager<PlayerManager>.Instance.ClearPlayerLeader();
    }
    /// <summary>
    /// Branches on the message's Type text: a full five-slot snapshot, a single-slot update, or a
    /// team invite. Any other type is ignored.
    /// </summary>
    private void OnTeamCallback(byte[] data)
    {
        var info = NetManager.ReadMsg<Proto_SC_Team>(data, null);
        switch (info.Type)
        {
            case "队伍全部信息":
                // Runs before any slot is overwritten, because it compares the old teamData with
                // the new list to spot a member who left.
                CheckDropOutAutoBattle(new List<Proto_TeamInfo>(info.AllInfo));
                // Holds the object indices already placed in a used slot earlier in this pass. An
                // emptied slot whose old occupant already appears in a lower slot keeps its
                // visuals. Example: old slot 2 held object 40, while new slot 1 holds 40 and slot
                // 2 is empty. 40 is added at i = 1, so nothing is cleared at i = 2.
                var tempobjs = new HashSet<int>();
                // Reads AllInfo[i] and teamData[i] for indices 0 to 4, so both must have five
                // entries.
                for (int i = 0; i < 5; i++)
                {
                    var currParty = PlayerDataHolder.teamData[i];
                    if (info.AllInfo[i].UseFlag == 0)
                    {
                        if (currParty != null && currParty.UseFlag!=0 && !tempobjs.Contains(currParty.ObjIndex))// 对比全部信息头像 如果变为不在队伍中 则战斗表现消失 避免单独发送数据包 这里初始化头像都没了 时序错误
                        {

                            // Another member is cleaned up through its scene character; a slot
                            // whose Index is 0 also loses the leader mark.
                            if (currParty.ObjIndex!=PlayerDataHolder.playerData.objindex)
                            {
                                EntityBase entity;
                                EntityContainer.entities.TryGetValue(currParty.ObjIndex, out entity);
                                if (entity!=null && entity is CharacterEntity)
                                {
                                    var character = entity as CharacterEntity;
                                    character.ClearParty();
                                    character.CloseOcclusionShowEffect();
                                    character.ClearPlayerTempLeave();
                                    if (currParty.Index == 0)
                                    {
                                        character.ClearLeader();
                                    }
                                }
                                
                            }
                            else {
                                // The main player is cleaned up through PlayerManager after a
                                // sound effect plays, clearing party and away state and, for Index
                                // 0, leader state.
                                Singleton<AudioUtil>.Instance.PlaySE(72);// 主角
                                Manager<PlayerManager>.Instance.ClearPlayerParty();
                                Manager<PlayerManager>.Instance.ClearPlayerTempLeave();
                                if (currParty.Index == 0)
                                {
                                    Manager<PlayerManager>.Instance.ClearPlayerLeader(); //主角 设置队长状态 是否允许跟随


                                }
                            }
                            
                        }
                        PlayerDataHolder.SetTeamData(i, info.AllInfo[i]);// 添加变成nil的情况  战斗表现消失但是 队伍信息存在 造成队员选择菜单没法显示


                    }
                    else
                    {
                        // The new slot is stored before its ObjIndex is recorded, so tempobjs
                        // holds the value just written.
                        PlayerDataHolder.SetTeamData(i, info.AllInfo[i]);
                        tempobjs.Add(PlayerDataHolder.teamData[i].ObjIndex);
                        // A used slot sets the party mark, the occlusion effect, away state from
                        // IsAfk and leader state from Index 0. These go on the scene character, or
                        // through PlayerManager for the main player.
                        if (info.AllInfo[i].ObjIndex != PlayerDataHolder.playerData.objindex)
                        {
                            EntityBase entity;
                            EntityContainer.entities.TryGetValue(info.AllInfo[i].ObjIndex, out entity);
                            if (entity!=null && entity is CharacterEntity)
                            {
                                var character = entity as CharacterEntity;
                                character.SetParty();
                                character.OpenOcclusionShowEffect();
                                if (info.AllInfo[i].IsAfk)
                                {
                                    character.SetTempLeave();
                                }
                                else
                                {
                                    character.ClearPlayerTempLeave();
                                }
                                if (info.AllInfo[i].Index == 0)
                                {
                                    character.SetLeader();
                                }
                                else
                                {
                                    character.ClearLeader();
                                }
                            }
                        }
                        else
                        {
                            Singleton<AudioUtil>.Instance.PlaySE(71);
                            Manager<PlayerManager>.Instance.SetPlayerParty();
                            if (info.AllInfo[i].IsAfk)
                            {
                                Manager<PlayerManager>.Instance.SetPlayerTempLeave();
                            }
                            else {
                                Manager<PlayerManager>.Instance.ClearPlayerTempLeave();
                            }
                            if (info.AllInfo[i].Index == 0)
                            {
                                Manager<PlayerManager>.Instance.SetPlayerLeader(); //主角 设置队长状态 是否允许跟随
                            }
                            else
                            {
                                Manager<PlayerManager>.Instance.ClearPlayerLeader();
                            }
                        }


                    }



                }

                // Both refreshes run once, after all five slots are written.
                RefreshTeamData();
                PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, info.KUid);

                break;
            // Touches only the slot named by info.Info.Index, which must be within teamData's
            // range. It skips the drop-out auto-battle check and has no tempobjs guard, so an
            // emptied slot clears its old occupant whether or not that occupant holds another
            // slot.
            case "队伍单个信息":
                if (info.Info.UseFlag == 0)
                {
                    // Read before SetTeamData overwrites the slot, so the previous occupant is the
                    // one cleared.
                    var partyInfo = PlayerDataHolder.teamData[info.Info.Index];
                    if (partyInfo != null && partyInfo.UseFlag != 0)
                    {
                        if (partyInfo.ObjIndex != PlayerDataHolder.playerData.objindex)
                        {
                            EntityBase entity;
                            EntityContainer.entities.TryGetValue(partyInfo.ObjIndex, out entity);
                            if (entity != null && entity is CharacterEntity)
                            {
                                var character = entity as CharacterEntity;
                                character.ClearParty();
                                character.ClearPlayerTempLeave();
                                character.CloseOcclusionShowEffect();
                                if (partyInfo.Index == 0)
                                {
                                    character.ClearLeader();
                                }
                            }
                        }
                        else
                        {
                            Singleton<AudioUtil>.Instance.PlaySE(72);
                            Manager<PlayerManager>.Instance.ClearPlayerParty();
                            Manager<PlayerManager>.Instance.ClearPlayerTempLeave();
                            if (partyInfo.Index == 0)
                            {
                                Manager<PlayerManager>.Instance.ClearPlayerLeader(); //主角 设置队长状态 是否允许跟随


                            }
                        }
                    }

                    PlayerDataHolder.SetTeamData(info.Info.Index, info.Info);


                }
                else
                {
                    // Stored first; the occupant's visuals are then set the same way as for a used
                    // slot in the full snapshot.
                    PlayerDataHolder.SetTeamData(info.Info.Index, info.Info);

                    if (info.Info.ObjIndex != PlayerDataHolder.playerData.objindex)
                    {
                        EntityBase entity;
                        EntityContainer.entities.TryGetValue(info.Info.ObjIndex, out entity);
                        if (entity != null && entity is CharacterEntity)
                        {
                            var character = entity as CharacterEntity;
                            character.SetParty();
                            character.OpenOcclusionShowEffect();
                            // The single-slot path sets or clears an other member's away status
                            // from IsAfk, like the main player branch.
                            if (info.Info.IsAfk)
                            {
                                character.SetTempLeave();
                            }
                            else
                            {
                                character.ClearPlayerTempLeave();
                            }
                            if (info.Info.Index == 0)
                            {
                                character.SetLeader();
                            }
                            else
                            {
                                character.ClearLeader();
                            }
                        }
                    }
                    else
                    {
                        Singleton<AudioUtil>.Instance.PlaySE(71);
                        Manager<PlayerManager>.Instance.SetPlayerParty();
                        if (info.Info.IsAfk)
                        {
                            Manager<PlayerManager>.Instance.SetPlayerTempLeave();
                        }
                        else
                        {
                            Manager<PlayerManager>.Instance.ClearPlayerTempLeave();
                        }
                        if (info.Info.Index == 0)
                        {
                            Manager<PlayerManager>.Instance.SetPlayerLeader(); //主角 设置队长状态 是否允许跟随
                        }
                        else
                        {
                            Manager<PlayerManager>.Instance.ClearPlayerLeader();
                        }

                    }


                }
                RefreshTeamData();
                PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, info.KUid);
                break;
            // Wraps the inviter's role in an ApplyInfo whose action sends a join request with the
            // invite's Id, then hands it to RoleManager's APPLY_INFO listeners. Nothing is sent
            // here.
            case "邀请组队":


                ApplyInfo applyInfo = new ApplyInfo(info.Role, APPLY_TYPE.TEAM_INVITE, () =>
                {
                    SendOperation("加入队伍", info.Id);
                },
                null);
                Manager<RoleManager>.Instance.OnEvent.Dispatch(ROLE_TYPE_EVENT.APPLY_INFO, applyInfo);
                break;
        }
    }
    /// <summary>
    /// Acts only when BattleManager's DropOutAutoBattle is on. A drop-out is any slot used in the
    /// current teamData whose entry in info is null or unused, and the first one found ends the
    /// scan. info must have at least as many entries as teamData.
    /// </summary>
    private void CheckDropOutAutoBattle(List<Proto_TeamInfo> info) {

        if (Manager<BattleManager>.Instance.DropOutAutoBattle)
        {
            var DropOutFlag = false;
            var teamData = PlayerDataHolder.teamData;
            for (int i = 0; i < teamData.Length; i++)
            {
                var item = teamData[i];
                if (item!=null && item.UseFlag!=0)
                {
                    if (info[i] == null || info[i].UseFlag ==0)
                    {
                        DropOutFlag = true;
                        break;
                    }
                }
            }
            if (DropOutFlag)
            {
                // Server auto battle is stopped only when encounterStatus is nonzero and
                // isAutoBttle is set. Hook movement is stopped separately whenever OnHookStatus is
                // on.
                if (PlayerDataHolder.playerData.encounterStatus!=0 && isAutoBttle)
                {
                    Manager<RoleManager>.Instance.SendAutoBattle("停止挂机",PlayerDataHolder.MainPlayerUid);
                    Manager<TeamManager>.Instance.isAutoBttle = false;
                }
                //退出队伍 如果玩家挂机中 停止挂机
                if (Manager<RoleManager>.Instance.OnHookStatus)
                {
                    Manager<RoleManager>.Instance.OnHookStatus = false;
                    Manager<PlayerManager>.Instance.playerEntity.StopHookMove();
                }

            }

        }
    }
    /// <summary>
    /// Clears TeamObjs, then refills it only when the main player's object sits in slot 0;
    /// teamData[0] must be non-null. Slots 1 onward are added when UseFlag is exactly 1 and a
    /// CharacterEntity is loaded. Example: the main player leads, slot 1 holds a loaded character
    /// and slot 2 an unloaded one, so only slot 1's index is added.
    /// </summary>
    private void RefreshTeamData()
    {
        TeamObjs.Clear();
        if (PlayerDataHolder.playerData.objindex == PlayerDataHolder.teamData[0].ObjIndex)
        {
            var teamData = PlayerDataHolder.teamData;
            for (int i = 1; i < teamData.Length; i++)
            {
                var item = teamData[i];
                if (item != null && item.UseFlag == 1)
                {
                    EntityBase entity;
                    EntityContainer.entities.TryGetValue(item.ObjIndex, out entity);
                    if (entity != null && entity is CharacterEntity)
                    {
                        TeamObjs.Add(item.ObjIndex, true);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Opens the settings panel with the config only while it isn't open; a config arriving while
    /// it is open isn't applied here.
    /// </summary>
    private void OnTeamConfigCallback(byte[] data)
    {
        var config = NetManager.ReadMsg<Proto_SC_TeamConfig>(data, null);
        var panel = UIManager.GetUIPanel<TeamSettingPanel>();
        if (panel.eUIState != EUIState.Open)
        {
            panel.Open(config);
        }
    }
    /// <summary>
    /// Replaces MultiInfo with the whole message and logs the uids as a comma list (players a and b
    /// give "a,b,"). It then raises MULTI with no payload, so listeners read MultiInfo themselves.
    /// </summary>
    private void OnMultiCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_Multi>(data, null);
        MultiInfo = msg;

        string uids = "";
        for (int i = 0; i < msg.Players.Count; i++)
        {
            uids += "" + msg.Players[i].Uid + ",";
        }
        Debug.Log(string.Format("===============>多控数据更新，当前多控数量{0},uid = {1}", msg.Players.Count, uids));
        OnEvent.Dispatch(TEAM_TYPE_EVENT.MULTI, null);
    }
    #endregion

    #region send
    public void SendConfig(string type, Proto_TeamConfig config)
    {
        var msg = new Proto_CS_TeamConfig()
        {
            Config = config,
            Type = type,
        };
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TEAMCONFIG_FUNC, msg);
    }
    /// <summary>
    /// Requests the current settings; OnTeamConfigCallback, registered for the same protocol, opens
    /// the panel with the reply.
    /// </summary>
    public void OpenTeamSetting()
    {
        var msg = new Proto_CS_TeamConfig()
        {
            Type = "请求组队设置"
        };
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TEAMCONFIG_FUNC, msg);
    }
    /// <summary>
    /// Id defaults to an empty string. OnTeamCallback is registered for the same protocol.
    /// </summary>
    public void SendOperation(string type, string id = "")
    {
        var info = new Proto_CS_Team()
        {
            Type = type,
            Id = id,
        };

        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_TEAM_FUNC, info);
    }
    /// <summary>
    /// Every request carries the main player's uid as KUid, whatever Id is passed.
    /// </summary>
    public void SendMulti(string type,string id="")
    {
        var info = new Proto_CS_Multi()
        {
            Type = type,
            Id = id,
            KUid = PlayerDataHolder.MainPlayerUid,
        };
        Manager<NetManager>.Instance.SendMessage(LSSPROTO.LSSPROTO_MULTI_FUNC, info);
    }
    
    /// <summary>
    /// True when any cached multi-control entry has this uid, online or not; false while MultiInfo
    /// or its player list is null.
    /// </summary>
    public bool IsMulti(string uid)
    {
        var multi = false;
        if (MultiInfo != null && MultiInfo.Players != null)
        {
            for (int i = 0; i < MultiInfo.Players.Count; i++)
            {
                if (MultiInfo.Players[i].Uid == uid)
                {
                    multi = true;
                    break;
                }
            }
        }

        return multi;
    }
    /// <summary>
    /// Same lookup as IsMulti, but the matching entry must also have Online of at least 1.
    /// </summary>
    public bool IsMultiAndOnline(string uid)
    {
        var multi = false;
        if (MultiInfo != null && MultiInfo.Players != null)
        {
            for (int i = 0; i < MultiInfo.Players.Count; i++)
            {
                if (MultiInfo.Players[i].Uid == uid && MultiInfo.Players[i].Online >= 1)
                {
                    multi = true;
                    break;
                }
            }
        }
        
        return multi;
    }
    /// <summary>
    /// Counts entries with a non-empty uid and Online of at least 1, so a uid listed twice counts
    /// twice. Example: [a online, b offline, "" online] gives 1.
    /// </summary>
    public int GetMulitNum()
    {
        var currMulit = 0;
        if (MultiInfo != null && MultiInfo.Players != null)
        {
            for (int i = 0; i < MultiInfo.Players.Count; i++)
            {
                if (!string.IsNullOrEmpty(MultiInfo.Players[i].Uid)&& MultiInfo.Players[i].Online >= 1)
                {
                    currMulit++;
                }
            }
        }

        return currMulit;

    }
    /// <summary>
    /// Matches only slots whose UseFlag is exactly 1, whereas the team callbacks treat any nonzero
    /// flag as used. A used slot's Player must be non-null.
    /// </summary>
    public bool IsTeam(string uid) {
        var flag = false;
        if (PlayerDataHolder.teamData != null)
        {
            foreach (var item in PlayerDataHolder.teamData)
            {
                if (item != null && item.UseFlag == 1 && item.Player.Uid == uid)
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    
    }
    /// <summary>
    /// Counts online multi-controlled uids that also hold a used team slot, calling IsTeam for
    /// each. Example: a, b and c online, with a and c in the team, gives 2.
    /// </summary>
    public int GetTeamMulitCount() {
        int currMulit = 0;
        if (MultiInfo == null || MultiInfo.Players == null)
        {
            return currMulit;
        }
        for (int i = 0; i < MultiInfo.Players.Count; i++)
        {
            var playerInfo = MultiInfo.Players[i];
            if (!string.IsNullOrEmpty(playerInfo.Uid)&& playerInfo.Online >=1 && IsTeam(playerInfo.Uid))
            {
                
                currMulit++;
            }
        }
        return currMulit;
    }
    #endregion
}
