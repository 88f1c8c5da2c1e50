/*
 * Connects entity events to world UI: OnInit subscribes to entity-click and setting-change
 * messages on MessageBroker.Default and adds a ChatManager event handler, and OnDestroy clears
 * EntityContainer, removes that handler and clears the subscriptions. A click collects the data of
 * matching entities on the clicked location and opens EntityInteractionPanel with them. A setting
 * change updates name, title or effect display on the player and on the entities in
 * EntityContainer. A speak event plays the talk effect on the speaking character.
 */
using Hotfix.Core;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// 实体处理器
/// </summary>
public class EntityProcesser : ProcesserBase
{
    public EntityProcesser(GameManagerHotfix gameManagerHotfix) : base(gameManagerHotfix)
    {

    }

    /// <summary>
    /// Handle returned by ChatManager.OnEvent.Add; OnDestroy needs it to remove the same handler.
    /// </summary>
    MEventHandle m_Mevent;

    /// <summary>
    /// Holds both MessageBroker subscriptions so OnDestroy can drop them together;
    /// CompositeDisposable.Clear disposes each one.
    /// </summary>
    CompositeDisposable m_Subscriptions = new CompositeDisposable();

    /// <summary>
    /// Reused on every click: it is cleared first, then filled and handed to the panel as the same
    /// list instance each time.
    /// </summary>
    List<System.Object> objectClickedList = new List<System.Object>();

    public override void OnInit()
    {
        base.OnInit();

        m_Subscriptions.Add(MessageBroker.Default.Receive<EntityClickMessage>().Subscribe(OnReceivedEntityClickMessage));
        m_Subscriptions.Add(MessageBroker.Default.Receive<SettingChangeMessage>().Subscribe(OnReceivedSettingChangedMessage));

        m_Mevent = Manager<ChatManager>.Instance.OnEvent.Add(OnEvent);
    }

    void OnEvent(CHAT_TYPE_EVENT type, System.Object _obj)
    {
        if (type == CHAT_TYPE_EVENT.CHARACTER_SPEAK)
        {
            // The payload is unboxed straight to int, so a payload of another type throws here.
            int charindex = (int)_obj;
            EntityBase entity;
            // The local player's index resolves to PlayerManager's entity; any other index is
            // looked up in EntityContainer, and TryGetValue leaves entity null when absent, which
            // skips the effect.
            if(charindex == PlayerDataHolder.playerData.objindex)
            {
                entity = Manager<PlayerManager>.Instance.playerEntity;
            }
            else
            {
                EntityContainer.entities.TryGetValue(charindex, out entity);            
            }

            if(entity != null)
            {
                (entity as CharacterEntity).characterEffectManager.DoEffect(CharacterEffectType.TalkToNpc);
            }

        }
    }

    //点击实体的响应
    void OnReceivedEntityClickMessage(EntityClickMessage msg)
    {
        objectClickedList.Clear();
        EntityContainer.ForEach(entity =>
        {
            if (entity.location == msg.body)
            {
                // Items, characters that are neither NPCEntity nor PlayerNpc, and NPCs that are a
                // bus or vender add their data; other NPCs add nothing.
                if (entity is ItemEntity)
                {
                    objectClickedList.Add((entity as ItemEntity).data);
                }
                else if (entity is CharacterEntity && !(entity is NPCEntity) && (entity as CharacterEntity).data.charEntityType != CharacterEntityType.PlayerNpc)
                {
                    objectClickedList.Add((entity as CharacterEntity).data);
                }
                else if (entity is NPCEntity)
                {
                    if ((entity as NPCEntity).data.IsBus() || (entity as NPCEntity).data.IsVender())
                    {
                        objectClickedList.Add((entity as NPCEntity).data);
                    }
                }
            }
        });

        // The panel opens only when at least one entity matched, so clicking a location with no
        // matching entity does nothing.
        if (objectClickedList.Count > 0)
        {
            UIManager.GetUIPanel<EntityInteractionPanel>().Open(objectClickedList);

        }
    }

    void OnReceivedSettingChangedMessage(SettingChangeMessage msg)
    {
        // body works as a level: 0 hides names and titles, 1 shows names only, 2 or more shows
        // both. The player entity is set separately from the EntityContainer loop.
        if(msg.sender == "DisplayNameSwitch")
        {
            Manager<PlayerManager>.Instance.playerEntity.worldUI.SetNameEnabled(msg.body > 0);
            (Manager<PlayerManager>.Instance.playerEntity.worldUI as CharacterUI)?.SetTitleVisable(msg.body > 1);
            EntityContainer.ForEach((entity) =>
            {
                entity.worldUI.SetNameEnabled(msg.body > 0);
                (entity.worldUI as CharacterUI)?.SetTitleVisable(msg.body > 1);
            });
        }
        else if(msg.sender == "EffectSwitch")
        {
            EntityContainer.ForEach((entity) =>
            {
                if (entity is CharacterEntity)
                {
                    (entity as CharacterEntity).characterEffectManager.RefreshEffectSwitch();
                }
            });
            // The player's effects are refreshed on their own after the loop over EntityContainer.
            Manager<PlayerManager>.Instance.playerEntity.characterEffectManager.RefreshEffectSwitch();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        EntityContainer.Clear();

        Manager<ChatManager>.Instance.OnEvent.Remove(m_Mevent);
        m_Mevent = null;
        m_Subscriptions.Clear();
    }
}
