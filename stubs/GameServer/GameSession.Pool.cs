// Game server stand-in: the character's HUD buffs, HP/MP pool and vigor — the pool filled with the bag's
// potions, switched on or off and logged; vigor bought with crystal.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        private void RegisterPool()
        {
            Chain(LSSPROTO.LSSPROTO_HPFP_FUNC, OnHpFp);
            m_Handlers[LSSPROTO.LSSPROTO_PLAYERBUFF_FUNC] = OnPlayerBuff;
            m_Handlers[LSSPROTO.LSSPROTO_VIGOR_FUNC] = OnVigor;
        }

        /// <summary>A character's buffs (PLAYERBUFF "玩家BUFF数据") with the card time; those run out are dropped.</summary>
        private void SendBuffs(Role role)
        {
            Character c = role.Character;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (Buff b in c.Buffs.Where(b => b.Seconds > 0 && b.Until == 0))
            {
                b.Until = now + b.Seconds;
            }
            c.Buffs.RemoveAll(b => b.Until > 0 && b.Until <= now);
            var reply = new Proto_SC_PlayerBuff { Type = "玩家BUFF数据", Gold = c.Gold, Fervertype = c.CardStatus, Fervertime = c.CardTime, KUid = role.Cdkey };
            foreach (Buff b in c.Buffs)
            {
                reply.Info.Add(new Proto_BuffInfo
                {
                    Id = b.Id, Icon = b.Icon, Str = b.Str, Str2 = b.Str2, Color = b.Color,
                    Time = b.Until == 0 ? -1 : (int)(b.ShowsEnd ? b.Until : b.Until - now),
                });
            }
            Send(LSSPROTO.LSSPROTO_PLAYERBUFF_FUNC, reply);
        }

        private void OnPlayerBuff(byte[] data)
        {
            var msg = Proto_CS_PlayerBuff.Parser.ParseFrom(data);
            if (m_Role?.Character != null && msg.Type == "玩家BUFF数据")
            {
                SendBuffs(m_Role);
            }
        }

        /// <summary>The pool's own requests (the settings tab's are the account handlers'): its state, on/off, log, the potions to fill it and filling it.</summary>
        private bool OnHpFp(byte[] data)
        {
            var msg = Proto_CS_HpFp.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return false;
            }
            switch (msg.Type)
            {
                case "开启血魔池":
                case "关闭血魔池":
                    c.PoolStatus = msg.Type == "开启血魔池" ? 1 : 0;
                    goto case "血魔池状态";
                case "血魔池状态":
                    Send(LSSPROTO.LSSPROTO_HPFP_FUNC, new Proto_SC_HpFp { Type = "血魔池状态", Status = c.PoolStatus, Max = m_World.PoolMax(c), KUid = m_Role.Cdkey });
                    return true;
                case "血魔池记录":
                    var log = new Proto_SC_HpFp { Type = msg.Type, Max = m_World.PoolMax(c), KUid = m_Role.Cdkey };
                    foreach (PoolLog l in c.PoolLogs)
                    {
                        log.Logs.Add(new Proto_HpFpLog { Time = l.Time, Hp = l.Hp, CurHp = l.CurHp, Fp = l.Fp, CurFp = l.CurFp, ItemId = l.ItemId, Count = l.Count }.ToByteString());
                    }
                    Send(LSSPROTO.LSSPROTO_HPFP_FUNC, log);
                    return true;
                case "获取血池道具":
                case "获取魔池道具":
                    SendPoolPotions(c, msg.Type == "获取血池道具");
                    return true;
                case "使用血池道具":
                case "使用魔池道具":
                    FillPool(c, msg.Type == "使用血池道具", msg.ItemId, msg.Pile);
                    return true;
            }
            return false;
        }

        /// <summary>What a potion of the item type adds to the HP (or MP) pool: its HP (or FP) value, 0 when it adds none.</summary>
        private int PotionValue(int itemId, bool hp)
        {
            return m_World.ItemTypes.TryGetValue(itemId, out ItemType t) ? (hp ? t.HpMax : t.FpMax) : 0;
        }

        /// <summary>The bag's potions that fill that pool, one entry a kind (the warehouse's list stays empty).</summary>
        private void SendPoolPotions(Character c, bool hp)
        {
            var reply = new Proto_SC_HpFp { Type = hp ? "获取血池道具" : "获取魔池道具", Max = m_World.PoolMax(c), KUid = m_Role.Cdkey };
            foreach (int id in c.Items.Where(i => i.Index >= 8 && PotionValue(i.Id, hp) > 0).Select(i => i.Id).Distinct())
            {
                reply.Info.Add(new Proto_HpFpInfo { ItemId = id, Num = PotionValue(id, hp), Max = m_World.PoolMax(c), Pile = c.CountItem(id) });
            }
            Send(LSSPROTO.LSSPROTO_HPFP_FUNC, reply);
        }

        /// <summary>Pours count potions of the bag into the pool, as many as fit, and logs it.</summary>
        private void FillPool(Character c, bool hp, int itemId, int count)
        {
            int value = PotionValue(itemId, hp), max = m_World.PoolMax(c), pond = hp ? c.HpPond : c.MpPond;
            count = Math.Min(count, value > 0 ? (max - pond) / value : 0);
            if (count <= 0)
            {
                SendNotice(value > 0 ? "池已满" : "该道具不能注入");
                return;
            }
            List<int> changed = c.TakeItem(itemId, count);
            if (changed == null)
            {
                SendNotice("道具数量不足");
                return;
            }
            SendItems(changed);
            if (hp)
            {
                c.HpPond += value * count;
            }
            else
            {
                c.MpPond += value * count;
            }
            c.PoolLogs.Add(new PoolLog
            {
                Time = Now(), Hp = hp ? value * count : 0, CurHp = c.HpPond, Fp = hp ? 0 : value * count, CurFp = c.MpPond,
                ItemId = itemId, Count = count,
            });
            SendCharacter(c, hp ? PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HPPOND : PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MPPOND);
            SendPoolPotions(c, hp);
        }

        /// <summary>Vigor: the offer ("活力信息": what a purchase gives and costs) and the purchase, paid in crystal, bound crystal first.</summary>
        private void OnVigor(byte[] data)
        {
            var msg = Proto_CS_Vigor.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            int price = m_World.VigorPrice * (c.VigorCount + 1);
            if (msg.Type == "活力信息")
            {
                Send(LSSPROTO.LSSPROTO_VIGOR_FUNC, new Proto_SC_Vigor
                {
                    Vigor = m_World.VigorAmount, Crystal = price, KUid = m_Role.Cdkey,
                    Message = $"是否花费{price}鼠钻购买{m_World.VigorAmount}点活力？今日已购买{c.VigorCount}次",
                });
            }
            else if (msg.Type == "购买活力")
            {
                if (c.Vigor + m_World.VigorAmount > c.DayVigor)
                {
                    SendNotice("活力已达上限");
                }
                else if (Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, price))
                {
                    c.Vigor += m_World.VigorAmount;
                    c.VigorCount++;
                    SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGORCOUNT);
                }
            }
        }
    }
}
