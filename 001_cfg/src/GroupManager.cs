/*
 * Keeps the local party's follow chain in step with the party data: whenever PlayerDataHolder
 * reports a party change, the old chain is torn down and rebuilt. Active members, meaning a
 * non-zero UseFlag and not AFK, are walked in data order; each one with a loaded entity, or the
 * local player, is put in the next free slot and made to follow the slot before it. The set of
 * active member indices answers CheckGroupMember queries. Init must be called once to subscribe
 * and Destroy to unsubscribe.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GroupManager
{
    /// <summary>
    /// Follow chain in party order; slot 0 leads and each later slot follows the one before it, up
    /// to five entries.
    /// </summary>
    private static CharacterEntity[] groupEntities = new CharacterEntity[5];

    private static GroupManagementConfig groupConfig;
    
    private static HashSet<int> groupObjIndexSet = new HashSet<int>();

    public static void Init()
    {
        PlayerDataHolder.OnPartyInfoChanged += CheckGroupMember;
    }

    public static void Destroy()
    {
        PlayerDataHolder.OnPartyInfoChanged -= CheckGroupMember;
    }
    public static bool CheckGroupMember(int objindex)
    {
        return groupObjIndexSet.Contains(objindex);
    }

    /// <summary>
    /// Also re-applies the local player's running state, which turns on when walkSpeed is above
    /// 100.
    /// </summary>
    private static void CheckGroupMember()
    {
        var data = PlayerDataHolder.teamData;
        Manager<PlayerManager>.Instance.playerEntity.Running = PlayerDataHolder.playerData.walkSpeed > 100;
        //先移除对象
        for (var i = 0; i < groupEntities.Length; i++)
        {
            // Every old link is stopped before the chain is rebuilt, so no entity keeps following
            // a slot that is about to change.
            var item = groupEntities[i];
            if (item != null)
            {
                item.StopFollow();
                groupEntities[i] = null;
            }
        }

        //HashSet 清理 队伍成员索引
        groupObjIndexSet.Clear();
        // xx counts only members that get an entity; example: data [leader, AFK member, member]
        // gives slots [leader, member] with the member following the leader.
        var xx = 0;
        for (var i = 0; i < data.Length; i++)
        {
            if (data[i] is {UseFlag: not 0} && data[i].IsAfk == false)  //如果队员没有暂离
            {
                // Active members are added to the set even when no entity for them is loaded, so
                // such members are not part of the chain.
                groupObjIndexSet.Add(data[i].ObjIndex);
                // 队友
                if (EntityContainer.Contains(data[i].ObjIndex))
                {
                    var entity = EntityContainer.entities[data[i].ObjIndex] as CharacterEntity;
                    if (entity != null)
                    {
                        groupEntities[xx] = entity;
                        if (xx > 0)
                        {
                            var x = groupEntities[xx - 1];
                            entity.StartFollow(x);
                        }

                        xx++;
                    }
                }
                // 主角
                else if (data[i].ObjIndex == Manager<PlayerManager>.Instance.playerEntity.data.objindex)
                {
                    groupEntities[xx] = Manager<PlayerManager>.Instance.playerEntity;
                    if (xx > 0)
                    {
                        var x = groupEntities[xx - 1];
                        Manager<PlayerManager>.Instance.playerEntity.StartFollow(x);
                    }
                    xx++;
                }
            }
        }
    }
}
