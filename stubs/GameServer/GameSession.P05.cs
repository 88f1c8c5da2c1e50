// Game server stand-in: items (P05) — the bag pushes and the item, backpack, lock, crafting, crystal and gathering requests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterP05()
        {
            m_Handlers[LSSPROTO.LSSPROTO_USE_ITEM_FUNC] = OnUseItem;
            m_Handlers[LSSPROTO.LSSPROTO_MOVE_ITEM_FUNC] = OnMoveItem;
            m_Handlers[LSSPROTO.LSSPROTO_BACKPACK_FUNC] = OnBackpack;
            ChainP05(LSSPROTO.LSSPROTO_LOCK_FUNC, OnLockItem);
            ChainP05(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, OnBoxAnswerP05);
            m_OnCharLogin.Add(SendBag);
        }

        /// <summary>
        /// Registers a handler for a message that other parts' requests share: it takes the requests it knows
        /// (returns true) and hands the others to the handler registered before it.
        /// </summary>
        private void ChainP05(LSSPROTO id, Func<byte[], bool> handler)
        {
            m_Handlers.TryGetValue(id, out Action<byte[]> before);
            m_Handlers[id] = data =>
            {
                if (!handler(data))
                {
                    before?.Invoke(data);
                }
            };
        }

        /// <summary>ITEM push of the slots named: each slot's item, or an empty slot (UseFlag false) where none is.</summary>
        public void SendItems(IEnumerable<int> slots)
        {
            Character c = m_Role.Character;
            var push = new Proto_SC_Item { KUid = m_Role.Cdkey };
            foreach (int slot in slots.Distinct())
            {
                Item item = c.ItemAt(slot);
                push.Items.Add(item != null ? item.ToProto(m_World) : new Proto_ItemData { Index = slot });
            }
            Send(LSSPROTO.LSSPROTO_ITEM_FUNC, push);
        }

        public void SendItems(params int[] slots)
        {
            SendItems((IEnumerable<int>)slots);
        }

        /// <summary>The whole bag: the open slot count and whether locked items have a code, then every slot.</summary>
        public void SendBag()
        {
            Character c = m_Role.Character;
            SendPlayerP05(
                new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ITEMGRIDNUM, ItemGridNum = c.ItemGridNum },
                new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKFLAG, LockFlag = c.SecurityCodeP05 != 0 ? 1 : 0 });
            SendItems(Enumerable.Range(0, c.ItemGridNum));
        }

        /// <summary>UPDATE_PLAYER of the character's values given.</summary>
        private void SendPlayerP05(params Proto_SC_UpdatePlayer_Players[] values)
        {
            var update = new Proto_SC_UpdatePlayer { KUid = m_Role.Cdkey };
            update.Players.Add(values);
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, update);
        }

        private void SendGoldP05()
        {
            SendPlayerP05(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, Gold = m_Role.Character.Gold });
        }

        /// <summary>A server message box that only tells the player something.</summary>
        private void NoticeP05(string text)
        {
            Send(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, new Proto_SC_MessageBox { Title = "提示", Msg = text, KUid = m_Role.Cdkey });
        }

        /// <summary>Open message boxes of this part by type: what confirming one does.</summary>
        private readonly Dictionary<string, Action<int>> m_BoxesP05 = new Dictionary<string, Action<int>>();

        /// <summary>A server message box asking to confirm; confirm runs with the option chosen.</summary>
        private void AskP05(string type, string text, Action<int> confirm)
        {
            m_BoxesP05[type] = confirm;
            Send(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, new Proto_SC_MessageBox
            {
                Type = type, Title = type, Msg = text, ConfirmName = "确 定", CancelName = "取 消", KUid = m_Role.Cdkey,
            });
        }

        /// <summary>NotifyManager.SendMessageBox: operation 0 confirms an open box of this part, 1 cancels it.</summary>
        private bool OnBoxAnswerP05(byte[] data)
        {
            var msg = Proto_CS_MessageBox.Parser.ParseFrom(data);
            if (!m_BoxesP05.Remove(msg.Type, out Action<int> confirm))
            {
                return false;
            }
            if (msg.Operation == 0)
            {
                confirm(msg.Select);
            }
            return true;
        }

        /// <summary>Takes gold for a service; false (with the refusal shown) when the character has too little.</summary>
        private bool PayP05(int gold)
        {
            Character c = m_Role.Character;
            if (c.Gold < gold)
            {
                NoticeP05("魔币不足");
                return false;
            }
            c.Gold -= gold;
            SendGoldP05();
            return true;
        }

        /// <summary>
        /// The worn slot of an equipment kind (the kinds of ItemCategory): weapons 2, shield 3, head 0, body 1,
        /// feet 4, ring 5, other trinkets 6, crystal 7; -1 for what is not worn.
        /// </summary>
        private static int WornSlot(int type)
        {
            if (type <= 6) return 2;
            if (type == 7) return 3;
            if (type <= 9) return 0;
            if (type <= 12) return 1;
            if (type <= 14) return 4;
            if (type == 18) return 5;
            if (type <= 21) return 6;
            return type == 22 ? 7 : -1;
        }

        private ItemType TypeOf(Item item)
        {
            m_World.ItemTypes.TryGetValue(item.Id, out ItemType t);
            return t ?? new ItemType { Type = 99 };
        }

        /// <summary>
        /// ItemManager.SendUseItem: equipment goes on (the worn piece comes off into its slot); an item for a
        /// target asks for the target (选择对象数据); another item is used on the character at once.
        /// </summary>
        private void OnUseItem(byte[] data)
        {
            var msg = Proto_CS_UseItem.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Item item = c?.ItemAt(msg.Haveitemindex);
            if (item == null || !item.Appraised)
            {
                return;
            }
            ItemType t = TypeOf(item);
            int slot = WornSlot(t.Type);
            if (slot >= 0)
            {
                if (item.Index < 8)
                {
                    return;
                }
                Item worn = c.ItemAt(slot);
                if (worn != null)
                {
                    worn.Index = item.Index;
                }
                int from = item.Index;
                item.Index = slot;
                SendItems(from, slot);
            }
            else if (t.Useaction == 0)
            {
                NoticeP05("该道具不能直接使用");
            }
            else if (t.Target > 0)
            {
                Send(LSSPROTO.LSSPROTO_BACKPACK_FUNC, TargetsP05(item.Index));
            }
            else
            {
                UseOnP05(item, 0);
            }
        }

        /// <summary>The targets an item can be used on: the character (Id 0) with its pets.</summary>
        private Proto_SC_Backpack TargetsP05(int index)
        {
            Character c = m_Role.Character;
            var reply = new Proto_SC_Backpack { Type = "选择对象数据", Haveitemindex = index, KUid = m_Role.Cdkey };
            reply.Data.Add(new Proto_BackpackData
            {
                Id = 0, Head = c.Imgno, Lv = c.Level, Name = c.Name, Hp = c.Hp, Maxhp = c.MaxHp, Fp = c.Mp, Maxfp = c.MaxMp,
            });
            return reply;
        }

        /// <summary>Uses one of the item on the target (0 the character): its Hp and Fp columns restore HP and MP.</summary>
        private void UseOnP05(Item item, int target)
        {
            Character c = m_Role.Character;
            ItemType t = TypeOf(item);
            if (target != 0)
            {
                return;
            }
            c.Hp = Math.Min(c.MaxHp, c.Hp + t.HpMax);
            c.Mp = Math.Min(c.MaxMp, c.Mp + t.FpMax);
            c.TakeFrom(item, 1);
            SendItems(item.Index);
            SendPlayerP05(
                new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP, Hp = c.Hp },
                new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP, Mp = c.Mp });
        }

        /// <summary>ItemManager.SendItemMove: the two slots swap (a worn slot takes only its kind); ITEM_MOVE tells the client.</summary>
        private void OnMoveItem(byte[] data)
        {
            var msg = Proto_CS_MoveItem.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Item item = c?.ItemAt(msg.Fromindex);
            int to = msg.Toindex;
            if (item == null || to < 0 || to >= c.ItemGridNum || to == item.Index)
            {
                return;
            }
            Item other = c.ItemAt(to);
            if ((to < 8 && WornSlot(TypeOf(item).Type) != to) || (other != null && item.Index < 8 && WornSlot(TypeOf(other).Type) != item.Index))
            {
                return;
            }
            if (other != null)
            {
                other.Index = item.Index;
            }
            item.Index = to;
            Send(LSSPROTO.LSSPROTO_ITEM_MOVE_FUNC, new Proto_SC_ItemMove { Fromindex = msg.Fromindex, Toindex = to, KUid = m_Role.Cdkey });
        }

        /// <summary>ItemManager.SendBackPackMessage and its kin: the backpack's requests by type.</summary>
        private void OnBackpack(byte[] data)
        {
            var msg = Proto_CS_Backpack.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            Item item = c.ItemAt(msg.Haveitemindex);
            switch (msg.Type)
            {
                case "丢弃道具":
                    if (item == null || msg.Num <= 0 || msg.Num > item.Pile)
                    {
                        return;
                    }
                    if (item.Locked != 0)
                    {
                        NoticeP05("道具已上锁，无法丢弃");
                        return;
                    }
                    c.TakeFrom(item, msg.Num);
                    SendItems(item.Index);
                    break;
                case "拆分道具":
                    int free = c.FreeSlot();
                    if (item == null || item.Index < 8 || msg.Num <= 0 || msg.Num >= item.Pile || free < 0)
                    {
                        return;
                    }
                    Item part = m_World.NewItem(item.Id, msg.Num);
                    part.Index = free;
                    item.Pile -= msg.Num;
                    c.Items.Add(part);
                    SendItems(item.Index, free);
                    break;
                case "整理背包":
                    SortBagP05(c);
                    SendItems(Enumerable.Range(8, c.ItemGridNum - 8));
                    break;
                case "增加道具栏":
                    AddSlotsP05(c);
                    break;
                case "修理单件":
                    if (item != null && RepairCostP05(item) > 0 && PayP05(RepairCostP05(item)))
                    {
                        RepairP05(item, false);
                        SendItems(item.Index);
                    }
                    break;
                case "获取一键修理价格":
                    OneKeyP05(c.Items.Where(i => RepairCostP05(i) > 0).ToList(), RepairCostP05, "一键修理", "修理", "没有需要修理的装备", i => RepairP05(i, false));
                    break;
                case "获取一键鉴定价格":
                    OneKeyP05(c.Items.Where(i => !i.Appraised).ToList(), AppraiseCostP05, "一键鉴定", "鉴定", "没有需要鉴定的道具", i => i.Appraised = true);
                    break;
                case "使用道具到指定对象":
                    if (item != null && TypeOf(item).Useaction != 0)
                    {
                        UseOnP05(item, msg.Objindex);
                    }
                    break;
            }
        }

        /// <summary>Merges the bag's piles of one type (up to the pile size) and lays the bag out by kind and id from slot 8.</summary>
        private void SortBagP05(Character c)
        {
            var bag = c.Items.Where(i => i.Index >= 8).OrderBy(i => TypeOf(i).Type).ThenBy(i => i.Id).ThenBy(i => i.Index).ToList();
            var laid = new List<Item>();
            foreach (Item i in bag)
            {
                int max = Math.Max(1, TypeOf(i).Maxremain);
                Item pile = laid.LastOrDefault(p => p.Id == i.Id && p.Pile < max && p.Appraised == i.Appraised && p.Locked == i.Locked && max > 1);
                if (pile != null)
                {
                    int n = Math.Min(i.Pile, max - pile.Pile);
                    pile.Pile += n;
                    i.Pile -= n;
                }
                if (i.Pile > 0)
                {
                    laid.Add(i);
                }
                else
                {
                    c.Items.Remove(i);
                }
            }
            for (int n = 0; n < laid.Count; n++)
            {
                laid[n].Index = 8 + n;
            }
        }

        /// <summary>The next cells of the bag for gold, after the player confirms their price.</summary>
        private void AddSlotsP05(Character c)
        {
            if (c.ItemGridNum >= CharacterMaxSlotsP05)
            {
                NoticeP05("道具栏已全部开启");
                return;
            }
            int cells = Math.Min(m_World.BagCells, CharacterMaxSlotsP05 - c.ItemGridNum);
            int cost = m_World.BagCellPrice * (1 + (c.ItemGridNum - 28) / m_World.BagCells);
            AskP05("增加道具栏", $"是否花费{cost}魔币开启{cells}格道具栏？", _ =>
            {
                if (PayP05(cost))
                {
                    c.ItemGridNum += cells;
                    SendPlayerP05(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ITEMGRIDNUM, ItemGridNum = c.ItemGridNum });
                }
            });
        }

        /// <summary>The client's slot count (CharacterDefine.MAX_ITEM_COUNT).</summary>
        private const int CharacterMaxSlotsP05 = 68;

        /// <summary>Repair of worn durability: level × the durability missing (as makePanel shows it); 0 when nothing is to mend.</summary>
        private int RepairCostP05(Item item)
        {
            return item.MaxDurable > 0 && item.Durable < item.MaxDurable && item.Appraised ? Math.Max(1, TypeOf(item).Level) * (item.MaxDurable - item.Durable) : 0;
        }

        private int AppraiseCostP05(Item item)
        {
            return Math.Max(1, TypeOf(item).Level) * 100;
        }

        /// <summary>Mends the durability; a plain repair costs a tenth of what it mends off the maximum, a perfect one nothing.</summary>
        private static void RepairP05(Item item, bool perfect)
        {
            if (!perfect)
            {
                item.MaxDurable -= (item.MaxDurable - item.Durable) / 10;
            }
            item.Durable = item.MaxDurable;
        }

        /// <summary>A one-key service over the items given: their total price to confirm, then each done and pushed.</summary>
        private void OneKeyP05(List<Item> items, Func<Item, int> cost, string type, string verb, string none, Action<Item> work)
        {
            if (items.Count == 0)
            {
                NoticeP05(none);
                return;
            }
            int total = items.Sum(cost);
            AskP05(type, $"{verb}{items.Count}件道具需要{total}魔币，是否{verb}？", _ =>
            {
                if (PayP05(total))
                {
                    items.ForEach(work);
                    SendItems(items.Select(i => i.Index));
                }
            });
        }

        /// <summary>Lock requests on items (上锁道具 / 解锁道具, the latter with the security code); others go on.</summary>
        private bool OnLockItem(byte[] data)
        {
            var msg = Proto_CS_Lock.Parser.ParseFrom(data);
            if (msg.Type != "上锁道具" && msg.Type != "解锁道具")
            {
                return false;
            }
            Character c = m_Role?.Character;
            Item item = c?.ItemAt(msg.Index);
            if (item == null)
            {
                return true;
            }
            if (msg.Type == "解锁道具" && msg.PassWd != c.SecurityCodeP05)
            {
                NoticeP05("二级安全密码错误");
                return true;
            }
            item.Locked = msg.Type == "上锁道具" ? 1 : 0;
            SendItems(item.Index);
            return true;
        }
    }
}
