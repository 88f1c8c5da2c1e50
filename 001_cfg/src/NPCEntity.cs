/*
 * Adds NPC behaviour to the character entity: the data setter turns the click trigger, interaction
 * flag and name label on or off, and the collider is resized whenever the display model changes. A
 * press on a nearby NPC plays a short scale bounce, turns the player toward it, stops walking and
 * sends a look request a frame later. A press on a distant NPC polls every 200 ms until the player
 * is adjacent and then does the same. NPCs still waiting this way are kept in
 * EntityDataHolder.characterDownDatas, which checkNpcDown and new presses prune.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;


public class NPCEntity : CharacterEntity
{
    private SpriteRenderer m_SpriteRenderer;

    public override void Init()
    {
        base.Init();

        // Subscribed after base.Init because the display system only exists from that point;
        // OnDespawned removes it.
        DisplaySys.OnCharacterChange += refreshCollider;
    }


    public override CharacterData data
    {
        protected set
        {
            // The base setter runs first for name colour and animation, then these checks override
            // its name colour and may hide the NPC.
            base.data = value;
            // An NPC with no name, a hidden flag or invalid data cannot be clicked and shows no
            // name.
            if (String.IsNullOrEmpty(m_Data.name) || m_Data.IsHide() || !m_Data.IsValid())
            {
                trigger.enabled = false;
                isInteraction = false;
                worldUI.SetNameEnabled(false);
                return;
            }

            trigger.enabled = true;

            isInteraction = true;
            worldUI.SetNameEnabled(GameConfig.systemConfig.displayNameSwitch != 0);
            worldUI.SetNameColor(new Color(1, 0.9647059f, 0, 1));
            worldUI.InitNpc(this, value.objindex);
        }
    }

    public bool isInteraction = true;

    /// <summary>
    /// Cancels the waits of pending NPCs not standing on the given tile and keeps only the one at
    /// that tile in the dictionary.
    /// </summary>
    public static void checkNpcDown(Vector2Int point)
    {
        if (EntityDataHolder.characterDownDatas.Count > 0)
        {
            NPCEntity target = null;
            foreach (var item in EntityDataHolder.characterDownDatas)
            {
                // Disposing the interval subscription here ends that NPC's distance polling.
                if (point.x != item.Value.data.x || point.y != item.Value.data.y)
                    item.Value.clickdisposable?.Dispose();
                else target = item.Value;
            }
            EntityDataHolder.characterDownDatas.Clear();
            if (target != null)
            {
                EntityDataHolder.characterDownDatas.Add(target.data.objindex, target);
            }
        }
    }
    
    private void refreshCollider()
    {
        BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
        if (collider == null)
        {
            return;
        }
        float height = this.DisplaySys.GetHeight() * 0.01f;
        // Models shorter than 0.25 units after scaling get a 0.25-high collider with a lower
        // offset; for example a height of 10 scales to 0.1 and is raised to 0.25.
        if (height < 0.25f)
        {
            height = 0.25f;
            collider.offset = new Vector2(0, 0.03f);
        }
        else
        {
            collider.offset = new Vector2(0, 0.25f);
        }

        collider.size = new Vector2(this.DisplaySys.GetWidth() * 0.01f, height);
    }

    private bool clickScaleflag = false;
    public IDisposable clickdisposable = null;

    public override void OnDown()
    {
        base.OnDown();
        // A press over UI is ignored unless this entity sets ignoreRaycast.
        if (UIManager.IsClickUI() && !ignoreRaycast)
        {
            return;
        }
        // The pressed NPC is recorded as current even for vendors, before the vendor check
        // returns.
        EntityDataHolder.currentNPCData = data;
        //点击摆摊则不发送npc交互
        if (data.charEntityType == CharacterEntityType.Vender)
        {
            return;
        }
            
        //点击NPC 取消其他npc的待对话监听
        if (EntityDataHolder.characterDownDatas.Count > 0)
        {
            // Only one NPC may wait for the player, so every other pending wait is disposed.
            foreach (var item in EntityDataHolder.characterDownDatas)
                item.Value.clickdisposable?.Dispose();
            EntityDataHolder.characterDownDatas.Clear();
        }
        
        var distance = location - PlayerDataHolder.location;
        var x = Math.Abs(distance.x);
        var y = Math.Abs(distance.y);
        
        // More than two tiles away on either axis starts the wait instead of talking at once;
        // example: NPC at (10,10) and player at (13,10) gives x 3.
        if (x > 2 || y > 2)
        {
            clickdisposable?.Dispose();
            clickdisposable = Observable.Interval(TimeSpan.FromMilliseconds(200))
                .Subscribe(_ =>
                {
                    var distance = location - PlayerDataHolder.location;
                    // The check needs both offsets at most 1, so the talk happens only once the
                    // player is next to the NPC.
                    if (Math.Abs(distance.x) < 2 && Math.Abs(distance.y) < 2)
                    {
                        clickdisposable?.Dispose();
                        EntityDataHolder.characterDownDatas.Remove(data.objindex);
                        Manager<PlayerManager>.Instance.playerEntity.LookAtLocation(location);
                        Manager<PlayerManager>.Instance.walkSystem.StopMove(false, EWalkError.CustomCancel);
                        //阻止小退再不与npc对话
                        MonoSingleton<MapManager>.instance.IsNpcLookFlag = true;
                        CommonUtils.DelayFrameDoAction(1, () =>
                        {
                            MonoSingleton<MapManager>.instance.IsNpcLookFlag = false;
                            if (data.charEntityType != CharacterEntityType.Vender)
                            {
                                SendNPCMessage(data.objindex);
                            }
                        });
                    }
                });
            if (!EntityDataHolder.characterDownDatas.ContainsKey(data.objindex))
            {
                EntityDataHolder.characterDownDatas.Add(data.objindex, this);
            }
        }
        else if (!clickScaleflag)
        {
            // The flag blocks a second bounce until the 1.5× scale is reset after 10 frames, so
            // presses during a bounce do nothing.
            clickScaleflag = true;
            transform.localScale = Vector3.one * 1.5f;
            CommonUtils.DelayFrameDoAction(10, () => 
            {
                transform.localScale = Vector3.one;
                clickScaleflag = false;
            });

            Manager<PlayerManager>.Instance.playerEntity.LookAtLocation(location);
            Manager<PlayerManager>.Instance.walkSystem.StopMove(false, EWalkError.CustomCancel);
            //阻止小退再不与npc对话
            MonoSingleton<MapManager>.instance.IsNpcLookFlag = true;
            CommonUtils.DelayFrameDoAction(1, () =>
            {
                MonoSingleton<MapManager>.instance.IsNpcLookFlag = false;
                if (data.charEntityType != CharacterEntityType.Vender)
                {
                    SendNPCMessage(data.objindex);
                }
            });
        }
    }

    public static void SendNPCMessage(int objindex)
    {
        // The request carries the player's current facing as a byte together with the NPC's object
        // index.
        Manager<NpcManager>.Instance.SendLookNpc((byte)Manager<PlayerManager>.Instance.playerEntity.direction, objindex);
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
    }

    public override void OnDespawned()
    {
        DisplaySys.OnCharacterChange -= refreshCollider;
        // The pending wait is disposed and the name label is re-enabled so a pooled NPC starts
        // clean before the base class clears its state.
        clickdisposable?.Dispose();
        clickdisposable = null;
        worldUI.SetNameEnabled(true);
        base.OnDespawned();
    }

    public override string GetDescription()
    {
        return m_Data.name;
    }

    public override Color GetDescriptionColor()
    {
        return Color.white;
    }
}
