// Game server stand-in: players' stalls: listing bag items and pets with prices, opening the stall on
// the map (a vendor the others see), buying from another player's stall or from the stall market, and the sales
// log whose earnings the seller claims.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class GameSession
    {
        private const int StallLogPage = 8, MarketPage = 12, MarketBatch = 10;

        private void OnStreet(byte[] data)
        {
            var msg = Proto_CS_Street.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return;
            }
            Stall stall = c.Stall ??= new Stall { Name = c.Name + "的摊位" };
            switch (msg.Type)
            {
                case "摊位状态":
                    SendStallStatus(role);
                    return;
                case "摊位管理":
                    SendStallGoods(role);
                    return;
                case "上架摊位":
                    ListGoods(role, msg);
                    return;
                case "我要摆摊":
                    OpenStall(role);
                    return;
                case "增加时间":
                    if (stall.Open && Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_World.StallExtendPrice))
                    {
                        stall.Until += m_World.StallHours * 3600;
                    }
                    SendStallStatus(role);
                    return;
                case "收起摊位":
                    foreach (StallGoods g in stall.Goods.ToList())
                    {
                        Unlist(role, g);
                    }
                    CloseStall(role);
                    SendStallStatus(role);
                    return;
                case "下架商品":
                    StallGoods off = msg.List == null ? null : stall.Goods.Find(g => msg.List.List.Any(l => l.Id == g.Id));
                    if (off != null && Unlist(role, off))
                    {
                        Send(LSSPROTO.LSSPROTO_STREET_FUNC, new Proto_SC_Street { Type = msg.Type, Id = off.Id, KUid = role.Cdkey });
                        if (stall.Goods.Count == 0)
                        {
                            CloseStall(role);
                        }
                    }
                    return;
                case "修改商品":
                    Proto_CommodityInfo change = msg.List?.List.FirstOrDefault();
                    StallGoods changed = change == null ? null : stall.Goods.Find(g => g.Id == change.Id);
                    if (changed != null && change.Pric >= 10)
                    {
                        changed.Pric = change.Pric;
                        changed.PricType = change.PricType == 0 ? 0 : 1;
                        Send(LSSPROTO.LSSPROTO_STREET_FUNC, new Proto_SC_Street { Type = msg.Type, Id = changed.Id, Pric = changed.Pric, KUid = role.Cdkey });
                    }
                    return;
                case "摊位名修改":
                    if (string.IsNullOrWhiteSpace(msg.Id))
                    {
                        SendNotice(role, "摊位名不能为空");
                        return;
                    }
                    stall.Name = msg.Id.Trim();
                    Send(LSSPROTO.LSSPROTO_STREET_FUNC, new Proto_SC_Street { Type = msg.Type, Name = stall.Name, KUid = role.Cdkey });
                    SendNotice(role, "摊位名已修改为" + stall.Name);
                    return;
                case "摊位形象":
                case "修改形象":
                    if (msg.Type == "修改形象" && int.TryParse(msg.Id, out int skin) && skin >= 1 && skin <= m_World.StallSkins.Count
                        && Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_World.StallSkins[skin - 1].Pric))
                    {
                        stall.Skin = skin - 1;
                    }
                    var looks = new Proto_SC_Street { Type = "摊位形象", KUid = role.Cdkey };
                    looks.SkinList.Add(m_World.StallSkins.Select(s => new Proto_SkinInfo { Pric = s.Pric, GraNo = s.GraNo }));
                    Send(LSSPROTO.LSSPROTO_STREET_FUNC, looks);
                    return;
                case "寻找摊位":
                    SendNotice(role, stall.Open ? $"摊位在({stall.X},{stall.Y})" : "摊位尚未摆出");
                    return;
                case "摊位日志":
                case "全量日志":
                    SendStallLog(role, msg.Type, msg.Page);
                    return;
                case "领取日志":
                case "领取全量":
                    StallLog log = int.TryParse(msg.Id, out int logId) ? c.StallLogs.Find(l => l.Id == logId) : null;
                    if (log != null)
                    {
                        Claim(role, new[] { log });
                    }
                    SendStallLog(role, msg.Type == "领取日志" ? "摊位日志" : "全量日志", msg.Page);
                    return;
                case "一键领取":
                    Claim(role, c.StallLogs);
                    return;
                case "查看摊位":
                    SendStallView(role, m_World.FindRole(msg.Id));
                    return;
                case "购买商品":
                    Role seller = m_World.FindRole(msg.Buylist?.Id ?? "");
                    if (BuyFromStall(role, seller, msg.Buylist?.Buyid, msg.Buylist?.Num ?? 0))
                    {
                        SendStallView(role, seller);
                    }
                    return;
            }
        }

        private void SendStallStatus(Role role)
        {
            Stall stall = role.Character.Stall;
            Send(LSSPROTO.LSSPROTO_STREET_FUNC, new Proto_SC_Street
            {
                Type = "摊位状态", Status = stall.Status, Name = stall.Name, Time = stall.Until, Pric = m_World.StallExtendPrice, KUid = role.Cdkey,
            });
        }

        private void SendStallGoods(Role role)
        {
            Send(LSSPROTO.LSSPROTO_STREET_FUNC, new Proto_SC_Street
            {
                Type = "摊位管理", Name = role.Character.Stall.Name, Info = Listing(role), KUid = role.Cdkey,
            });
        }

        /// <summary>The stall's goods as the client lists them (Status 1: on the stall), Id the owner.</summary>
        private Proto_commodityInfoArr Listing(Role role)
        {
            var list = new Proto_commodityInfoArr { Id = role.Cdkey };
            list.List.Add(role.Character.Stall.Goods.Select(g => new Proto_CommodityInfo
            {
                Id = g.Id, Type = g.Type, PricType = g.PricType, Pric = g.Pric, Status = 1, Item = g.Item?.ToProto(m_World), Pet = g.Pet,
            }));
            return list;
        }

        /// <summary>
        /// "上架摊位": the new listings (Id the bag slot of an item, or the pet's slot + 1) leave the bag or the pet
        /// slots for the stall, which takes Id as its name; answered with the stall's goods.
        /// </summary>
        private void ListGoods(Role role, Proto_CS_Street msg)
        {
            Character c = role.Character;
            Stall stall = c.Stall;
            if (!string.IsNullOrWhiteSpace(msg.Id))
            {
                stall.Name = msg.Id.Trim();
            }
            var slots = new List<int>();
            foreach (Proto_CommodityInfo info in msg.List?.List ?? new Google.Protobuf.Collections.RepeatedField<Proto_CommodityInfo>())
            {
                if (!int.TryParse(info.Id, out int at) || info.Pric < 10 || stall.Goods.Count >= 20)
                {
                    continue;
                }
                var goods = new StallGoods { Id = (stall.NextId++).ToString(), Type = info.Type, PricType = info.PricType == 0 ? 0 : 1, Pric = info.Pric };
                if (info.Type == 1 && c.ItemAt(at) is Item item && at >= 8 && item.Locked == 0)
                {
                    c.Items.Remove(item);
                    goods.Item = item;
                    slots.Add(at);
                }
                else if (info.Type == 2 && c.Pet(at - 1) is Proto_PetInfo pet)
                {
                    c.Pets.Remove(pet);
                    goods.Pet = pet;
                    SendPet(at - 1);
                }
                else
                {
                    continue;
                }
                stall.Goods.Add(goods);
            }
            if (slots.Count > 0)
            {
                SendItems(slots);
            }
            SendStallGoods(role);
        }

        /// <summary>Takes a listing back into the bag or a pet slot; false (and it stays listed) when there is no room.</summary>
        private bool Unlist(Role role, StallGoods goods)
        {
            Character c = role.Character;
            if (goods.Item != null)
            {
                int slot = c.FreeSlot();
                if (slot < 0)
                {
                    SendNotice(role, "背包空间不足");
                    return false;
                }
                goods.Item.Index = slot;
                c.Items.Add(goods.Item);
                SendItems(slot);
            }
            else
            {
                int slot = c.FreePetSlot();
                if (slot < 0)
                {
                    SendNotice(role, "宠物栏已满");
                    return false;
                }
                goods.Pet.Index = slot;
                c.Pets.Add(goods.Pet);
                SendPet(slot);
            }
            c.Stall.Goods.Remove(goods);
            return true;
        }

        /// <summary>"我要摆摊": the stall opens where the character stands, for the stall hours, seen by all on the map.</summary>
        private void OpenStall(Role role)
        {
            Character c = role.Character;
            Stall stall = c.Stall;
            if (stall.Goods.Count == 0)
            {
                SendNotice(role, "您尚未上架物品哟");
            }
            else if (!stall.Open)
            {
                stall.Open = true;
                stall.Until = Now() + m_World.StallHours * 3600;
                stall.MapId = c.MapId;
                stall.Floor = c.Floor;
                stall.X = c.X;
                stall.Y = c.Y;
                stall.ObjIndex = m_World.NextObjIndex();
                SendStallVendors(role);
            }
            SendStallStatus(role);
        }

        private void CloseStall(Role role)
        {
            Stall stall = role.Character.Stall;
            if (stall.Open)
            {
                stall.Open = false;
                foreach (GameSession s in m_World.MapSessions.Where(s => s.Role?.Character?.MapId == stall.MapId && s.Role.Character.Floor == stall.Floor))
                {
                    s.Send(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC, new Proto_SC_ClearObj { Indexs = { stall.ObjIndex } });
                }
            }
        }

        /// <summary>
        /// The open stalls as vendors on the map: all of those on this character's floor to this session, or (given
        /// a stall that just opened) that one to every session on its floor.
        /// </summary>
        private void SendStallVendors(Role opened = null)
        {
            foreach (GameSession s in opened == null ? new List<GameSession> { this } : m_World.MapSessions.Concat(new[] { this }).Distinct().ToList())
            {
                Character me = s.Role?.Character;
                if (me == null)
                {
                    continue;
                }
                var objs = new Proto_SC_UpdateObj { KUid = s.Role.Cdkey };
                foreach (Role r in opened == null ? m_World.Stalls() : new[] { opened })
                {
                    Stall st = r.Character.Stall;
                    if (st.ObjIndex == 0)
                    {
                        st.ObjIndex = m_World.NextObjIndex();
                    }
                    if (st.MapId == me.MapId && st.Floor == me.Floor)
                    {
                        objs.Objs.Add(new Proto_ObjData
                        {
                            Type = PROTO_CHAR_OBJTYPE.PROTO_CHAR_OBJTYPE_CHAR,
                            Char = new Proto_Obj_Char
                            {
                                Type = 999, Index = st.ObjIndex, Id = r.Cdkey, Name = st.Name, X = st.X, Y = st.Y, Npcindex = -1, Level = r.Character.Level,
                                Grano = m_World.StallSkins.Count > st.Skin ? m_World.StallSkins[st.Skin].GraNo : r.Character.Imgno,
                            },
                        });
                    }
                }
                if (objs.Objs.Count > 0)
                {
                    s.Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, objs);
                }
            }
        }

        /// <summary>"查看摊位": the seller's open stall with its goods, or a notice that it is gone.</summary>
        private void SendStallView(Role role, Role seller)
        {
            Stall stall = seller?.Character?.Stall;
            if (stall == null || !stall.Open)
            {
                SendNotice(role, "该摊位已收起");
                return;
            }
            Send(LSSPROTO.LSSPROTO_STREET_FUNC, new Proto_SC_Street
            {
                Type = "查看摊位", Name = stall.Name, Owner = seller.Character.Name, Info = Listing(seller), KUid = role.Cdkey,
            });
        }

        /// <summary>
        /// Buys num pieces of a listing (an item's pile is split; a pet is bought whole) at its price each: the buyer
        /// pays, gets the goods and a log line; the seller's log gets the sale, whose earnings wait to be claimed.
        /// </summary>
        private bool BuyFromStall(Role buyer, Role seller, string goodsId, int num)
        {
            Stall stall = seller?.Character?.Stall;
            StallGoods goods = stall != null && stall.Open ? stall.Goods.Find(g => g.Id == goodsId) : null;
            Character c = buyer.Character;
            if (goods == null)
            {
                SendNotice(buyer, "商品已售出或摊位已收起");
                return false;
            }
            if (seller == buyer)
            {
                SendNotice(buyer, "这是您自己的摊位");
                return false;
            }
            num = goods.Item != null ? num : 1;
            if (num <= 0 || goods.Item != null && num > goods.Item.Pile)
            {
                SendNotice(buyer, "购买数量不正确");
                return false;
            }
            if (goods.Item != null ? c.FreeSlot() < 0 : c.FreePetSlot() < 0)
            {
                SendNotice(buyer, goods.Item != null ? "背包空间不足" : "宠物栏已满");
                return false;
            }
            PROTO_CURRENCY currency = goods.PricType == 0 ? PROTO_CURRENCY.PROTO_CURRENCY_GOLD : PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL;
            int total = goods.Pric * num;
            if (!Pay(buyer, currency, total))
            {
                return false;
            }
            string name;
            Item bought = null;
            if (goods.Item != null)
            {
                bought = goods.Item;
                if (num < goods.Item.Pile)
                {
                    bought = JsonSerializer.Deserialize<Item>(JsonSerializer.Serialize(goods.Item, World.Json), World.Json);
                    bought.Pile = num;
                    goods.Item.Pile -= num;
                }
                else
                {
                    stall.Goods.Remove(goods);
                }
                bought.Index = c.FreeSlot();
                c.Items.Add(bought);
                SendItems(bought.Index);
                m_World.ItemTypes.TryGetValue(bought.Id, out ItemType t);
                name = (t?.Name ?? bought.Id.ToString()) + "x" + num;
            }
            else
            {
                stall.Goods.Remove(goods);
                goods.Pet.Index = c.FreePetSlot();
                c.Pets.Add(goods.Pet);
                SendPet(goods.Pet.Index);
                name = goods.Pet.Name;
            }
            int now = Now();
            AddStallLog(c, new StallLog { Text = $"从{seller.Character.Name}的摊位购买了{name}", Currency = (int)currency, Pric = total, Flg = 1, Time = now, Item = bought, Pet = goods.Pet });
            AddStallLog(seller.Character, new StallLog { Earn = true, Text = $"{c.Name}购买了{name}", Currency = (int)currency, Pric = total, Time = now, Item = bought, Pet = goods.Pet });
            m_World.MapSessions.Find(s => s.Role == seller)?.SendNotice(seller, $"{c.Name}购买了您摊位上的{name}");
            if (stall.Goods.Count == 0)
            {
                CloseStall(seller);
            }
            return true;
        }

        private static void AddStallLog(Character c, StallLog log)
        {
            log.Id = c.StallLogs.Count == 0 ? 1 : c.StallLogs.Max(l => l.Id) + 1;
            c.StallLogs.Insert(0, log);
        }

        /// <summary>Gives the unclaimed earnings of these sales, less the stall tax, and marks them claimed.</summary>
        private void Claim(Role role, IEnumerable<StallLog> logs)
        {
            var claimed = logs.Where(l => l.Earn && l.Flg == 0).ToList();
            foreach (StallLog log in claimed)
            {
                log.Flg = 1;
                AddMoney(role.Character, (PROTO_CURRENCY)log.Currency, log.Pric - log.Pric * m_World.StallTaxPercent / 100);
            }
            if (claimed.Count > 0)
            {
                SendMoney(role, claimed.Select(l => (PROTO_CURRENCY)l.Currency).Distinct().ToArray());
            }
        }

        /// <summary>A page of the log: "摊位日志" the sales, "全量日志" every line; Pages the page count.</summary>
        private void SendStallLog(Role role, string type, int page)
        {
            List<StallLog> logs = role.Character.StallLogs.Where(l => l.Earn || type == "全量日志").ToList();
            page = Math.Max(1, page);
            var reply = new Proto_SC_Street { Type = type, Page = page, Pages = (logs.Count + StallLogPage - 1) / StallLogPage, KUid = role.Cdkey };
            foreach (StallLog l in logs.Skip((page - 1) * StallLogPage).Take(StallLogPage))
            {
                reply.Loginfo.Add(new Proto_LogInfo
                {
                    Id = l.Id, Buff = l.Text, PricType = l.Currency, Pric = l.Pric, Flg = l.Flg, Time = l.Time, ItemType = l.Item != null ? 1 : 2,
                    Item = l.Item == null ? null : new Proto_ItemInfo { Name = m_World.ItemTypes.TryGetValue(l.Item.Id, out ItemType t) ? t.Name : "", Data = l.Item.ToProto(m_World) },
                    Pet = l.Pet,
                });
            }
            Send(LSSPROTO.LSSPROTO_STREET_FUNC, reply);
        }

        /// <summary>
        /// The stall market over every open stall: "获取数据" and "商品查询" a batch of pages (MainType 1 all, 2 items,
        /// 3 pets; SubType 1 cheapest first, 2 dearest first; KeyWord in the name), "关键字查询" the matching names,
        /// "购买商品" buys from the owner's stall.
        /// </summary>
        private void OnStallMarket(byte[] data)
        {
            var msg = Proto_CS_Auction.Parser.ParseFrom(data);
            Role role = m_Role;
            if (role?.Character == null)
            {
                return;
            }
            var entries = m_World.Stalls().Where(r => r != role).SelectMany(r => r.Character.Stall.Goods.Select(g => new Proto_Auction
            {
                Type = g.Type, Item = g.Item?.ToProto(m_World), Pet = g.Pet, PricType = g.PricType, Pric = g.Pric, OwnerCdKey = r.Cdkey, ItemUid = g.Id,
            })).ToList();
            string Name(Proto_Auction a) => a.Item?.Name ?? a.Pet?.Name ?? "";
            if (msg.Type == "购买商品")
            {
                if (BuyFromStall(role, m_World.FindRole(msg.OwnerCdKey), msg.ItemUid, msg.Num))
                {
                    SendNotice(role, "购买成功");
                }
                return;
            }
            if (msg.Type == "关键字查询")
            {
                var names = new Proto_SC_Auction { Type = msg.Type };
                names.KeyWordList.Add(entries.Select(Name).Where(n => n.Contains(msg.KeyWord)).Distinct().Take(10));
                Send(LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC, names);
                return;
            }
            var found = entries.Where(a => (msg.MainType <= 1 || msg.MainType == 2 && a.Type == 1 || msg.MainType == 3 && a.Type == 2)
                && (msg.Type != "商品查询" || Name(a).Contains(msg.KeyWord))).ToList();
            found = msg.SubType == 2 ? found.OrderByDescending(a => a.Pric).ToList() : found.OrderBy(a => a.Pric).ToList();
            int batch = Math.Max(1, msg.PageIndex);
            var reply = new Proto_SC_Auction { Type = "获取数据", PageIndex = batch, Page = (found.Count + MarketPage - 1) / MarketPage };
            reply.List.Add(found.Skip((batch - 1) * MarketPage * MarketBatch).Take(MarketPage * MarketBatch));
            Send(LSSPROTO.LSSPROTO_AUCTIONHOUSE_FUNC, reply);
        }
    }
}
