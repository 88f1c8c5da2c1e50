// Game server stand-in: gathering — the gathering panel's requests (AREA) and the item lists that pickers show (ITEM_LIST).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Registered from RegisterItems.</summary>
        private void RegisterGather()
        {
            m_Handlers[LSSPROTO.LSSPROTO_AREA_FUNC] = OnArea;
            m_Handlers[LSSPROTO.LSSPROTO_ITEM_LIST_FUNC] = OnItemList;
        }

        /// <summary>CollectionManager.SendArea: the gathering's requests by type; each is answered with the gathering as it is then.</summary>
        private void OnArea(byte[] data)
        {
            var msg = Proto_CS_Area.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            Gathering g = c.Gathering;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            SettleGathering(c, now);
            Item stored = msg.Id >= 1 && msg.Id <= g.Store.Count ? g.Store[msg.Id - 1] : null;
            switch (msg.Type)
            {
                case "开始采集":
                    GatherSpot spot = m_World.GatherSpots.FirstOrDefault(s => s.Type == msg.Flg - 1 && s.Floor == c.Floor
                        && Math.Abs(s.X - c.X) <= 3 && Math.Abs(s.Y - c.Y) <= 3);
                    if (g.Flg != 0 || msg.Flg < 1 || msg.Flg > 3)
                    {
                        return;
                    }
                    if (spot == null)
                    {
                        SendNotice("附近没有可采集的地点");
                    }
                    else if (spot.Level > g.Level[msg.Flg - 1])
                    {
                        SendNotice("采集等级不足");
                    }
                    else if (g.Time < m_World.GatherSeconds)
                    {
                        SendNotice("工时不足，请增加工时");
                    }
                    else
                    {
                        g.Flg = msg.Flg;
                        g.Place = spot.Id;
                        g.Since = now;
                    }
                    break;
                case "停止采集":
                    g.Flg = 0;
                    g.Place = 0;
                    break;
                case "增加工时":
                    // an hour of work costs a point of vigor
                    int vigor = (msg.Num + 3599) / 3600;
                    int max = m_World.GatherWorkHours * 3600;
                    if (msg.Num <= 0 || g.Time + msg.Num > max)
                    {
                        SendNotice("工时已达上限");
                    }
                    else if (c.Vigor < vigor)
                    {
                        SendNotice("活力不足");
                    }
                    else
                    {
                        c.Vigor -= vigor;
                        g.Time += msg.Num;
                        SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR);
                    }
                    break;
                case "删除物品":
                    if (stored != null)
                    {
                        g.Store.Remove(stored);
                    }
                    break;
                case "取出物品":
                    if (stored == null || msg.Num <= 0 || msg.Num > stored.Pile)
                    {
                        return;
                    }
                    List<int> slots = c.AddItem(m_World, stored.Id, msg.Num);
                    if (slots == null)
                    {
                        SendNotice("背包已满");
                        return;
                    }
                    stored.Pile -= msg.Num;
                    if (stored.Pile == 0)
                    {
                        g.Store.Remove(stored);
                    }
                    SendItems(slots);
                    break;
                case "放入需要道具":
                    Item tool = c.ItemAt(msg.Haveitemindex);
                    if (tool == null || tool.Index < 8 || !m_World.GatherTools.Contains(tool.Id) || g.Tool != null)
                    {
                        return;
                    }
                    c.TakeFrom(tool, 1);
                    g.Tool = m_World.NewItem(tool.Id);
                    SendItems(tool.Index);
                    break;
                case "取出需要道具":
                    List<int> back = g.Tool == null ? null : c.AddItem(m_World, g.Tool.Id, 1);
                    if (back == null)
                    {
                        return;
                    }
                    g.Tool = null;
                    SendItems(back);
                    break;
                default:
                    if (msg.Type != "获取数据")
                    {
                        return;
                    }
                    break;
            }
            Send(LSSPROTO.LSSPROTO_AREA_FUNC, AreaReply(c, msg.Type));
        }

        /// <summary>
        /// Counts the work done since the last count: each GatherSeconds of work time yields one of the kind's products
        /// (two with a tool) into the store and skill exp; the work stops when the time runs out or the store is full.
        /// </summary>
        private void SettleGathering(Character c, long now)
        {
            Gathering g = c.Gathering;
            int page = g.Flg - 1;
            while (g.Flg != 0 && now - g.Since >= m_World.GatherSeconds && g.Time >= m_World.GatherSeconds)
            {
                List<int> products = m_World.GatherProducts[page];
                int id = products[Random.Shared.Next(products.Count)];
                int count = g.Tool != null ? 2 : 1;
                Item pile = g.Store.FirstOrDefault(i => i.Id == id && i.Pile + count <= Math.Max(1, m_World.ItemTypes[id].Maxremain));
                if (pile == null && g.Store.Count >= Gathering.StoreSlots)
                {
                    g.Flg = 0;
                    break;
                }
                if (pile == null)
                {
                    pile = m_World.NewItem(id, 0);
                    g.Store.Add(pile);
                }
                pile.Pile += count;
                g.Since += m_World.GatherSeconds;
                g.Time -= m_World.GatherSeconds;
                g.Exp[page] += 10;
                if (g.Exp[page] >= NextGatherExp(g.Level[page]))
                {
                    g.Exp[page] -= NextGatherExp(g.Level[page]);
                    g.Level[page]++;
                }
            }
            if (g.Time < m_World.GatherSeconds)
            {
                g.Flg = 0;
            }
        }

        private static int NextGatherExp(int level)
        {
            return level * 100;
        }

        /// <summary>The gathering as the panel shows it: skills, the work under way, the tool, each kind's products and the store (slot i is Id i+1).</summary>
        private Proto_SC_AREA AreaReply(Character c, string type)
        {
            Gathering g = c.Gathering;
            var reply = new Proto_SC_AREA { Type = type, Flg = g.Flg, Place = g.Place, Time = g.Time, KUid = m_Role.Cdkey };
            reply.Level.Add(g.Level);
            reply.Exp.Add(g.Exp);
            reply.Nextexp.Add(g.Level.Select(l => (long)NextGatherExp(l)));
            reply.Needitem = g.Tool?.ToProto(m_World) ?? new Proto_ItemData();
            var lists = new[] { reply.Item1, reply.Item2, reply.Item3 };
            for (int page = 0; page < 3 && page < m_World.GatherProducts.Count; page++)
            {
                lists[page].Add(m_World.GatherProducts[page].Select(id => m_World.NewItem(id).ToProto(m_World)));
            }
            for (int i = 0; i < g.Store.Count; i++)
            {
                Proto_ItemData stored = g.Store[i].ToProto(m_World);
                stored.Index = i;
                reply.Itemhave.Add(stored);
            }
            return reply;
        }

        /// <summary>ItemManager.OpenChoseItem: the bag items that fit the picker (ListType 2 gathering tools, 3 pet spirit gear).</summary>
        private void OnItemList(byte[] data)
        {
            var msg = Proto_CS_ItemList.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null || msg.Type != "筛选道具")
            {
                return;
            }
            var reply = new Proto_SC_ItemList { ListType = msg.ListType, PetIndex = msg.PetIndex, KUid = m_Role.Cdkey };
            Func<Item, bool> fits = msg.ListType == 2 ? i => m_World.GatherTools.Contains(i.Id)
                : msg.ListType == 3 ? i => TypeOf(i).Type == SpiritGearType
                : (Func<Item, bool>)(i => false);
            reply.List.Add(c.Items.Where(i => i.Index >= 8 && i.Appraised && fits(i)).OrderBy(i => i.Index).Select(i => i.ToProto(m_World)));
            Send(LSSPROTO.LSSPROTO_ITEM_LIST_FUNC, reply);
        }

        /// <summary>The item kind of pets' spirit gear (灵装), as ItemManager.CanUseInBattle names it.</summary>
        private const int SpiritGearType = 23;
    }
}
