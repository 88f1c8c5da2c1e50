/*
 * Applies server object messages to the scene's entities. Clear messages remove entities by index.
 * Additional messages move or re-animate characters already known. Update messages create or
 * refresh character, item and gold entities from full data. Additional and update messages
 * received from the network are dropped while BattleDataHolder.IsInBattle is true. When an
 * additional message names an object that is not a known character, SendUpdateObj asks for its
 * full data, and the reply builds the entity through OnUpdateObjCallback.
 */
using DG.Tweening;
using Hotfix.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实体管理
/// </summary>
public class EntityManager : Manager<EntityManager>
{
    /// <summary>
    /// General event channel. It is created in OnInit and set to null in OnDestroy, so it does not
    /// exist before initialisation or after destruction.
    /// </summary>
    public MEvent<object> OnEvent;      //事件派发
    /// <summary>
    /// Dispatched with object index, x and y, after EntityDataHolder already holds the new
    /// position.
    /// </summary>
    public MEvent<int, int, int> OnEventRefreshObjXY; //同步刷新实体数据XY

    protected override void OnInit()
    {
        base.OnInit();

        OnEvent = MEvent<object>.Create();
        OnEventRefreshObjXY = MEvent<int, int, int>.Create();

        NetManager.Instance.Register(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, OnUpdateObjCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_OBJ_ADDITIONAL_FUNC, OnObjAdditionalCallback);
        NetManager.Instance.Register(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC, OnClearObjCallback);
    }

    protected override void OnDisConnect()
    {

    }

    protected override void OnDestroy()
    {
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_OBJ_ADDITIONAL_FUNC);
        NetManager.Instance.Unregister(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC);

        OnEvent.Destroy();
        OnEvent = null;
        OnEventRefreshObjXY.Destroy();
        OnEventRefreshObjXY = null;
    }

    /// <summary>
    /// Removes each listed index from EntityContainer. There is no battle check here, so clears
    /// also apply in battle.
    /// </summary>
    void OnClearObjCallback(byte[] data)
    {
        var msg = NetManager.ReadMsg<Proto_SC_ClearObj>(data);
        for (int i = 0; i < msg.Indexs.Count; i++)
        {
            EntityContainer.Remove(msg.Indexs[i]);
        }
    }
    void OnObjAdditionalCallback(byte[] data)
    {
        EntityBase entity = null;

        // The message is read before the battle check, so during battle it is parsed and then
        // discarded.
        var msg = NetManager.ReadMsg<Proto_SC_ObjAdditional>(data);
        if (BattleDataHolder.IsInBattle)
        {
            return;
        }
        for (int i = 0; i < msg.Objs.Count; i++)
        {
            var placeMsg = msg.Objs[i];
            int objindex, x, y, act, dir;
            // The -1 initial values are overwritten from the message a few lines below.
            int effect = -1, effectarg1 = -1, effectarg2 = -1;
            objindex = placeMsg.Index;
            x = placeMsg.X;
            y = placeMsg.Y;
            act = placeMsg.Act;
            dir = placeMsg.Dir;
            effect = placeMsg.Effect;
            effectarg1 = placeMsg.Effectarg1;
            effectarg2 = placeMsg.Effectarg2;

            CharacterEntity character = null;

            bool isPlayer = false;
            // The local player's own object is matched by objindex and always uses PlayerManager's
            // entity rather than EntityContainer.
            if (PlayerDataHolder.playerData.objindex == objindex)
            {
                isPlayer = true;
                character = PlayerManager.Instance.playerEntity;
            }
            else
            {
                // Other objects must already be in EntityContainer as a CharacterEntity. A missing
                // index, or an entity of another kind, takes the else branch.
                EntityContainer.entities.TryGetValue(objindex, out entity);
                if (entity != null && entity is CharacterEntity)
                {
                    character = entity as CharacterEntity;
                }
                else
                {
                    var etcFlags = PlayerDataHolder.playerData.etcFlag;
                    // If any of the three shield flags is set on the local player, unknown objects
                    // are skipped without asking the server. No entity appears for them until an
                    // update message arrives.
                    if (etcFlags.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDPLAYER) || etcFlags.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDPET) || etcFlags.HasFlag(PROTO_CHAR_FS.PROTO_CHAR_FS_SHIELDSTREET))
                    {
                        continue;
                    }

                    // The continue also skips the EntityDataHolder position refresh at the end of
                    // the loop for this object.
                    SendUpdateObj(objindex);
                    continue;
                }
            }
            if (character != null)
            {
                if (isPlayer)
                {
                    // For the local player, act 0, 1 or 33 only records the server location. The
                    // walk is not corrected and no XY event is sent. Other acts fall through to
                    // ChangeAction.
                    if (act == 0 || act == 1 || act == 33)
                    {
                        PlayerDataHolder.serverLocation = new Vector2Int(x, y);
                        continue;
                    }
                }
                // Act 33 sets Running to true and act 1 sets it to false. Both sync the move
                // toward (x, y).
                if (act == 1 || act == 33)
                {
                    // Objects marked true in TeamManager.TeamObjs are not moved here. Objects that
                    // are absent or marked false are.
                    if (!TeamManager.Instance.TeamObjs.ContainsKey(objindex) ||
                        !TeamManager.Instance.TeamObjs[objindex])
                    {
                        character.Running = (act == 33);
                        character.walkSys.ServerSynceMove(new Vector2Int(x, y));
                    }
                }
                else
                {
                    // Any other act is passed to ChangeAction with the direction cast through
                    // byte, plus the effect and its two arguments.
                    character.ChangeAction(act, (Direction)(byte)dir, effect, effectarg1, effectarg2);
                }
            }

            // Only indexes already known to EntityDataHolder get their stored XY refreshed and the
            // event dispatched, after the entity itself was handled.
            if (EntityDataHolder.Contains(placeMsg.Index))
            {
                EntityDataHolder.RefreshCharacterXY(placeMsg.Index, placeMsg.X, placeMsg.Y);
                OnEventRefreshObjXY.Dispatch(placeMsg.Index, placeMsg.X, placeMsg.Y);
            }
        }
    }
    void OnUpdateObjCallback(byte[] data)
    {
        // Full updates are dropped during battle. The public overload below has no such check, so
        // calling it directly bypasses this gate.
        if (BattleDataHolder.IsInBattle)
        {
            return;
        }
        var msg = NetManager.ReadMsg<Proto_SC_UpdateObj>(data);
        OnUpdateObjCallback(msg);
    }
    /// <summary>
    /// Handles each object by its type. Characters fill a CharacterData, while items and gold fill
    /// an ItemEntityData. Each result is written into the existing entity, or created through
    /// EntityFactory and stored in EntityContainer under its index. Unknown types are ignored.
    /// </summary>
    public void OnUpdateObjCallback(Proto_SC_UpdateObj msg)
    {
        EntityBase entityBase = null;
        // Becomes true once any non-player character passes GroupManager.CheckGroupMember. After
        // that the check is not repeated, and party info is refreshed once after the loop.
        bool refreshGroup = false;
        for (int i = 0; i < msg.Objs.Count; i++)
        {
            // Reset on each pass, because TryGetValue is only called in some branches.
            entityBase = null;
            var placeMsg = msg.Objs[i];
            var objType = (CHAROBJ_TYPE)placeMsg.Type;
            switch (objType)
            {
                case CHAROBJ_TYPE.OBJTYPE_CHARA:
                    var charMsg = placeMsg.Char;
                    var playerDataXH = PlayerDataHolder.playerData;
                    // While the local player's objindex is still -1, every character entry is
                    // skipped.
                    if (playerDataXH.objindex == -1)
                    {
                        continue;
                    }

                    int objindex = -1, level;
                    string id = "", name;
                    CharacterEntityType charEntityType;
                    int headFrame, talkFrame;
                    uint animationDataID, headId;
                    int x, y, dir;
                    string titlename;
                    string titleback;
                    int chat;
                    int badge;
                    int PerfectPet;
                    uint accsoryno;
                    int rideskin;
                    int rolehole;

                    objindex = charMsg.Index;
                    id = charMsg.Id;
                    charEntityType = (CharacterEntityType)charMsg.Type;
                    headFrame = charMsg.HeadFrame;
                    talkFrame = charMsg.TalkFrame;
                    name = charMsg.Name;
                    animationDataID = (uint)charMsg.Grano;
                    headId = (uint)charMsg.Headgrano;
                    level = charMsg.Level;
                    x = charMsg.X;
                    y = charMsg.Y;
                    dir = charMsg.Dir;
                    titlename = charMsg.Titlename;
                    titleback = charMsg.Titleback;
                    chat = charMsg.Chat;
                    badge = charMsg.Badge;
                    PerfectPet = charMsg.Perfectpet;
                    accsoryno = (uint)charMsg.Accsoryno;
                    rideskin = charMsg.Rideskin;
                    rolehole = charMsg.Rolehalo;


                    // useFlag is false for every record built here.
                    var characterData = new CharacterData()
                    {
                        useFlag = false,
                        objindex = objindex,
                        id = id,
                        charEntityType = charEntityType,
                        headFrame = headFrame,
                        talkFrame = talkFrame,
                        name = name,
                        animationDataID = animationDataID,
                        headId = headId,
                        level = level,
                        x = x,
                        y = y,
                        direction = (Direction)(byte)dir,
                        category = objType,
                        titleName = titlename,
                        titleBack = titleback,
                        showChat = chat,
                        Badge = badge,
                        PerfectPet = PerfectPet,
                        AccesoryNo = accsoryno,
                        npcindex = charMsg.Npcindex,
                        halo = charMsg.Halo,
                        rideSkinId = rideskin,
                        roleHole = rolehole,
                    };
                    string leaderUID;
                    // For objects that MulitObjindex maps to a leader uid, that player's stored
                    // appearance data is refreshed as well. This includes the base weapon value,
                    // which CharacterData does not hold.
                    if (TeamManager.Instance.MulitObjindex.ContainsKey(objindex))
                    {
                        leaderUID = TeamManager.Instance.MulitObjindex[objindex];
                        PlayerDataHolder.RefreshPlayerData(animationDataID, (uint)charMsg.Baseweapongrano, (uint)charMsg.Headgrano, leaderUID, name, level, headId, rideskin,rolehole);
                    }
                    // The record is stored, replacing any earlier one, before any entity work.
                    // EntityDataHolder therefore holds it even when no entity is created below.
                    EntityDataHolder.characterDatas[objindex] = characterData;

                    CharacterEntity character = null;

                    // The local player's entity is refreshed in place and is never created here.
                    if (objindex == playerDataXH.objindex)
                    {
                        character = PlayerManager.Instance.playerEntity;
                        character.characterEffectManager.RefreshEffectSwitch();
                        character.SetData(characterData);
                        character.DisplaySys.SetAccessory(accsoryno);
                        character.DisplaySys.SetRide((uint)characterData.RideSkinGrano);
                        character.DisplaySys.SetHalo(rolehole);
                        // If the player is mid-move, the run or walk animation is played again
                        // after the display changes above. Running decides which one.
                        if (character.walkSys.IsMoving)
                        {
                            var type = (byte)(character.Running ? ActionType.Run : ActionType.Walk);
                            character.DisplaySys.Play((ActionType)type);
                        }
                        PlayerDataHolder.serverLocation = new Vector2Int(x, y);
                        // IsRefreshPos is a one-shot flag. It is cleared, the local location snaps
                        // to the server location, and the map is redrawn around it with the
                        // player.
                        if (TeamManager.Instance.IsRefreshPos)
                        {
                            TeamManager.Instance.IsRefreshPos = false;
                            PlayerDataHolder.location = PlayerDataHolder.serverLocation;
                            MapManager.instance.DrawMapAtLocation(PlayerDataHolder.serverLocation,drawPlayer:true);
                        }
                    }
                    else
                    {
                        // An Npcindex of -1 means no NPC link. Otherwise the NPC index maps to the
                        // latest object index, replacing an older mapping.
                        if (charMsg.Npcindex != -1)
                        {
                            if (!EntityContainer.NpcObjs.ContainsKey(charMsg.Npcindex))
                            {
                                EntityContainer.NpcObjs.Add(charMsg.Npcindex, charMsg.Index);
                            }
                            else
                            {
                                EntityContainer.NpcObjs[charMsg.Npcindex] = charMsg.Index;
                            }
                        }
                        // Leaves entityBase null when the index is unknown.
                        EntityContainer.entities.TryGetValue(objindex, out entityBase);
                        if (!refreshGroup)
                        {
                            refreshGroup = GroupManager.CheckGroupMember(objindex);
                        }

                        // For an existing entity, its data and display are refreshed, its stall
                        // viewed marker is set, and the loop moves to the next object.
                        if (entityBase != null)
                        {
                            if (entityBase is CharacterEntity)
                            {
                                character = entityBase as CharacterEntity;
                                character.SetData(characterData);
                                character.DisplaySys.SetAccessory(characterData.AccesoryNo);
                                character.DisplaySys.SetRide((uint)characterData.RideSkinGrano);
                                character.DisplaySys.SetHalo(rolehole);
                            }
                            // Vender characters show the viewed marker when EntityContainer lists
                            // their id as a visited stall. Every other character has the marker
                            // closed.
                            if (charEntityType == CharacterEntityType.Vender)
                            {
                                if (EntityContainer.IsStallVisited(id))
                                {
                                    (character.worldUI as CharacterUI).SetHasViewed();
                                }
                                else
                                {
                                    (character.worldUI as CharacterUI).CloseHasViewed();
                                }
                            }
                            else
                            {
                                (character.worldUI as CharacterUI).CloseHasViewed();
                            }
                            continue;
                        }
                        else if (characterData.animationDataID > 999)
                        {
                            // New entities are created only when animationDataID is above 999. The
                            // type picks the factory: pets, then players and player NPCs together,
                            // and everything else as an NPC.
                            switch (characterData.charEntityType)
                            {
                                case CharacterEntityType.Pet:
                                    character = EntityFactory.CreatePetEntity(characterData);
                                    break;
                                case CharacterEntityType.Player:
                                case CharacterEntityType.PlayerNpc:
                                    character = EntityFactory.CreateOtherPlayerEntity(characterData);
                                    // Other players start with all effects hidden. Only a local
                                    // team member with a nonzero UseFlag and a matching objindex
                                    // turns on the occlusion show effect.
                                    character.characterEffectManager.HideAllEffect();
                                    var teamDatas = PlayerDataHolder.teamData;
                                    for (int j = 0; j < teamDatas.Length; j++)
                                    {
                                        if (teamDatas[j] != null &&
                                            teamDatas[j].UseFlag != 0 &&
                                            teamDatas[j].ObjIndex == characterData.objindex)
                                        {
                                            character.OpenOcclusionShowEffect();
                                            break;
                                        }
                                    }
                                    break;
                                default:
                                    character = EntityFactory.CreateNPCEntity(characterData);
                                    break;
                            }
                            // The indexer adds or replaces the entry for this index.
                            EntityContainer.entities[objindex] = character;
                            if (charEntityType == CharacterEntityType.Vender)
                            {
                                // New venders are registered in the stall relation by id before
                                // the viewed marker is set.
                                EntityContainer.AddStallRelation(id, character);
                                if (EntityContainer.IsStallVisited(id))
                                {
                                    (character.worldUI as CharacterUI).SetHasViewed();
                                }
                                else
                                {
                                    (character.worldUI as CharacterUI).CloseHasViewed();
                                }
                            }
                            else
                            {
                                (character.worldUI as CharacterUI).CloseHasViewed();
                            }
                            continue;
                        }
                        // Reached when the index is unknown and animationDataID is 999 or less. No
                        // entity is created, but the CharacterData stored above remains.
                        break;
                    }
                    break;
                // Items reuse the existing entity by replacing its data, or create a new one. dir
                // is always 0.
                case CHAROBJ_TYPE.OBJTYPE_ITEM:
                    var itemMsg = placeMsg.Item;
                    int itemX, itemY;
                    int itemIndex1 = itemMsg.Index;
                    itemX = itemMsg.X;
                    itemY = itemMsg.Y;
                    uint animationDataID1 = (uint)itemMsg.Grano;
                    string itemName = itemMsg.Name;
                    int itemPile = itemMsg.Pile;
                    var itemData = new ItemEntityData()
                    {
                        objindex = itemIndex1,
                        category = objType,
                        animationDataID = animationDataID1,
                        x = itemX,
                        y = itemY,
                        dir = 0,
                        name = itemName,
                        pile = itemPile,
                    };

                    EntityContainer.entities.TryGetValue(itemIndex1, out entityBase);
                    if (entityBase != null)
                    {
                        (entityBase as ItemEntity).data = itemData;
                    }
                    else
                    {
                        EntityContainer.entities[itemIndex1] = EntityFactory.CreatItemEntity(itemData);
                    }
                    break;
                case CHAROBJ_TYPE.OBJTYPE_GOLD:
                    var goldMsg = placeMsg.Gold;
                    int goldX, goldY;
                    int goldIndex1 = goldMsg.Index;
                    goldX = goldMsg.X;
                    goldY = goldMsg.Y;
                    // Picks the ground sprite by amount band. For example, Money 75 fails the 50
                    // test and passes the 100 test, giving 27401. Any amount of 1000000 or more
                    // gives 27409.
                    int creditValue = goldMsg.Money;
                    uint animationDataID11 = 0;
                    if (creditValue < 50)
                        animationDataID11 = 27400;
                    else if (creditValue < 100)
                        animationDataID11 = 27401;
                    else if (creditValue < 1000)
                        animationDataID11 = 27402;
                    else if (creditValue < 5000)
                        animationDataID11 = 27403;
                    else if (creditValue < 10000)
                        animationDataID11 = 27404;
                    else if (creditValue < 50000)
                        animationDataID11 = 27405;
                    else if (creditValue < 100000)
                        animationDataID11 = 27406;
                    else if (creditValue < 500000)
                        animationDataID11 = 27407;
                    else if (creditValue < 1000000)
                        animationDataID11 = 27408;
                    else
                        animationDataID11 = 27409;

                    // Gold shows its amount in the name and always has a pile of 1.
                    string goldName = $"{creditValue} 魔币";
                    var itemData1 = new ItemEntityData()
                    {
                        objindex = goldIndex1,
                        category = objType,
                        animationDataID = animationDataID11,
                        x = goldX,
                        y = goldY,
                        dir = 0,
                        name = goldName,
                        pile = 1,
                    };

                    EntityContainer.entities.TryGetValue(goldIndex1, out entityBase);
                    if (entityBase != null)
                    {
                        (entityBase as ItemEntity).data = itemData1;
                    }
                    else
                    {
                        EntityContainer.entities[goldIndex1] = EntityFactory.CreatItemEntity(itemData1);
                    }
                    break;
                default:
                    break;
            }
        }
        // Party info is refreshed at most once per message, using the message's KUid.
        if (refreshGroup)
        {
            PlayerDataHolder.RefreshData(DataRefreshType.PartyInfo, msg.KUid);
        }
    }

    /// <summary>
    /// 重新请求对象数据
    /// </summary>
    /// <param name="objindex">对象唯一编号</param>
    public void SendUpdateObj(int objindex)
    {
        // The reply comes back on the same protocol id and is handled by OnUpdateObjCallback.
        Proto_CS_UpdateObj msg = new Proto_CS_UpdateObj();
        msg.KUid = PlayerDataHolder.MainPlayerUid;
        msg.Objindex = objindex;
        NetManager.Instance.SendMessage(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, msg);
    }
}
