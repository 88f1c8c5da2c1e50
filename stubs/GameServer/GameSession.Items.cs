// Game server stand-in: items — the bag pushes and the item, backpack, lock and up-star card requests; crafting, the
// crystal and gathering are in GameSession.Make/Crystal/Gather.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterItems()
        {
            m_Handlers[LSSPROTO.LSSPROTO_USE_ITEM_FUNC] = OnUseItem;
            m_Handlers[LSSPROTO.LSSPROTO_MOVE_ITEM_FUNC] = OnMoveItem;
            m_Handlers[LSSPROTO.LSSPROTO_BACKPACK_FUNC] = OnBackpack;
            Chain(LSSPROTO.LSSPROTO_LOCK_FUNC, OnLockItem);
            RegisterGather();
            RegisterMake();
            m_Handlers[LSSPROTO.LSSPROTO_CRYSTAL_FUNC] = OnCrystal;
            Chain(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC, OnPetUpStarCard);
            m_OnCharLogin.Add(SendBag);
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

        /// <summary>The whole bag: the open slot count, then every slot.</summary>
        public void SendBag()
        {
            Character c = m_Role.Character;
            SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ITEMGRIDNUM, p => p.ItemGridNum = c.ItemGridNum);
            SendItems(Enumerable.Range(0, c.ItemGridNum));
        }

        /// <summary>A server message box asking to confirm (AskMessageBox); confirm runs when the player confirms.</summary>
        private void Confirm(string type, string text, Action confirm)
        {
            var box = new Proto_SC_MessageBox { Type = type, Title = type, Msg = text, ConfirmName = "确 定", CancelName = "取 消" };
            AskMessageBox(box, (operation, select) =>
            {
                if (operation == 0)
                {
                    confirm();
                }
            });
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
        /// ItemManager.SendUseItem: equipment goes on (the worn piece comes off into its slot); the up-star card offers the pets;
        /// an item for a target asks for the target (选择对象数据); another item is used on the character at once.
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
            else if (item.Id == m_World.UpStarCard)
            {
                OnPetUpStarCard(new Proto_CS_PetUpStar { Type = "升星卡合成", Index = item.Index }.ToByteArray());
            }
            else if (t.Useaction == 0)
            {
                SendNotice("该道具不能直接使用");
            }
            else if (t.Target > 0)
            {
                Send(LSSPROTO.LSSPROTO_BACKPACK_FUNC, Targets(item.Index));
            }
            else
            {
                UseOn(item, 0);
            }
        }

        /// <summary>The targets an item can be used on: the character (Id 0) with its pets (Id slot + 1).</summary>
        private Proto_SC_Backpack Targets(int index)
        {
            Character c = m_Role.Character;
            var reply = new Proto_SC_Backpack { Type = "选择对象数据", Haveitemindex = index, KUid = m_Role.Cdkey };
            var self = new Proto_BackpackData
            {
                Id = 0, Head = c.Imgno, Lv = c.Level, Name = c.Name, Hp = c.Hp, Maxhp = c.MaxHp, Fp = c.Mp, Maxfp = c.MaxMp,
            };
            self.Pet.Add(c.Pets.OrderBy(p => p.Index).Select(p => new Proto_BackpackDataPet
            {
                Id = p.Index + 1, AnimationDataID = p.Id, Headid = p.Headid, Lv = p.Level, Name = string.IsNullOrEmpty(p.FreeName) ? p.Name : p.FreeName,
                Injury = p.Injury, Hp = p.Hp, Maxhp = p.MaxHp, Fp = p.Mp, Maxfp = p.MaxMp,
            }));
            reply.Data.Add(self);
            return reply;
        }

        /// <summary>Uses one of the item on the target (0 the character, 1.. its pet in slot target - 1): its Hp and Fp columns restore HP and MP.</summary>
        private void UseOn(Item item, int target)
        {
            Character c = m_Role.Character;
            ItemType t = TypeOf(item);
            Proto_PetInfo pet = target > 0 ? c.Pet(target - 1) : null;
            if (target > 0 && pet == null)
            {
                return;
            }
            if (pet != null)
            {
                pet.Hp = Math.Min(pet.MaxHp, pet.Hp + t.HpMax);
                pet.Mp = Math.Min(pet.MaxMp, pet.Mp + t.FpMax);
            }
            else
            {
                c.Hp = Math.Min(c.MaxHp, c.Hp + t.HpMax);
                c.Mp = Math.Min(c.MaxMp, c.Mp + t.FpMax);
            }
            c.TakeFrom(item, 1);
            SendItems(item.Index);
            if (pet != null)
            {
                SendPet(pet.Index);
            }
            else
            {
                SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP);
            }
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
                        SendNotice("道具已上锁，无法丢弃");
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
                    SortBag(c);
                    SendItems(Enumerable.Range(8, c.ItemGridNum - 8));
                    break;
                case "增加道具栏":
                    AddSlots(c);
                    break;
                case "修理单件":
                    if (item != null && RepairCost(item) > 0 && Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, RepairCost(item)))
                    {
                        Repair(item, false);
                        SendItems(item.Index);
                    }
                    break;
                case "获取一键修理价格":
                    OneKey(c.Items.Where(i => RepairCost(i) > 0).ToList(), RepairCost, "一键修理", "修理", "没有需要修理的装备", i => Repair(i, false));
                    break;
                case "获取一键鉴定价格":
                    OneKey(c.Items.Where(i => !i.Appraised).ToList(), AppraiseCost, "一键鉴定", "鉴定", "没有需要鉴定的道具", i => i.Appraised = true);
                    break;
                case "使用道具到指定对象":
                    if (item != null && TypeOf(item).Useaction != 0)
                    {
                        UseOn(item, msg.Objindex);
                        // the open target list shows the targets as they are now
                        Send(LSSPROTO.LSSPROTO_BACKPACK_FUNC, Targets(item.Index));
                    }
                    break;
            }
        }

        /// <summary>Merges the bag's piles of one type (up to the pile size) and lays the bag out by kind and id from slot 8.</summary>
        private void SortBag(Character c)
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
        private void AddSlots(Character c)
        {
            if (c.ItemGridNum >= CharacterMaxSlots)
            {
                SendNotice("道具栏已全部开启");
                return;
            }
            int cells = Math.Min(m_World.BagCells, CharacterMaxSlots - c.ItemGridNum);
            int cost = m_World.BagCellPrice * (1 + (c.ItemGridNum - 28) / m_World.BagCells);
            Confirm("增加道具栏", $"是否花费{cost}魔币开启{cells}格道具栏？", () =>
            {
                if (Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, cost))
                {
                    c.ItemGridNum += cells;
                    SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ITEMGRIDNUM, p => p.ItemGridNum = c.ItemGridNum);
                }
            });
        }

        /// <summary>The client's slot count (CharacterDefine.MAX_ITEM_COUNT).</summary>
        private const int CharacterMaxSlots = 68;

        /// <summary>Repair of worn durability: level × the durability missing (as makePanel shows it); 0 when nothing is to mend.</summary>
        private int RepairCost(Item item)
        {
            return item.MaxDurable > 0 && item.Durable < item.MaxDurable && item.Appraised ? Math.Max(1, TypeOf(item).Level) * (item.MaxDurable - item.Durable) : 0;
        }

        private int AppraiseCost(Item item)
        {
            return Math.Max(1, TypeOf(item).Level) * 100;
        }

        /// <summary>Mends the durability; a plain repair costs a tenth of what it mends off the maximum, a perfect one nothing.</summary>
        private static void Repair(Item item, bool perfect)
        {
            if (!perfect)
            {
                item.MaxDurable -= (item.MaxDurable - item.Durable) / 10;
            }
            item.Durable = item.MaxDurable;
        }

        /// <summary>A one-key service over the items given: their total price to confirm, then each done and pushed.</summary>
        private void OneKey(List<Item> items, Func<Item, int> cost, string type, string verb, string none, Action<Item> work)
        {
            if (items.Count == 0)
            {
                SendNotice(none);
                return;
            }
            int total = items.Sum(cost);
            Confirm(type, $"{verb}{items.Count}件道具需要{total}魔币，是否{verb}？", () =>
            {
                if (Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, total))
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
            if (msg.Type == "解锁道具" && (!c.LockSet || msg.PassWd != c.LockPass))
            {
                SendNotice("二级安全密码错误");
                return true;
            }
            item.Locked = msg.Type == "上锁道具" ? 1 : 0;
            SendItems(item.Index);
            return true;
        }

        /// <summary>
        /// ItemManager.SendPetUpStarMessage (升星卡合成, Index the card's slot): the pets that can take a star (the pets' rule: five at
        /// most above their first), to choose from; PetManager's answer (宠物升星) is the pets' handler's, which takes the card.
        /// </summary>
        private bool OnPetUpStarCard(byte[] data)
        {
            var msg = Proto_CS_PetUpStar.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (msg.Type != "升星卡合成")
            {
                return false;
            }
            Item item = c?.ItemAt(msg.Index);
            if (item != null && item.Id == m_World.UpStarCard)
            {
                var reply = new Proto_SC_PetUpStar { KUid = m_Role.Cdkey };
                reply.List.Add(c.Pets.Where(p => p.NowVitalStar - p.Initvitalstar < 5).Select(p => p.Index).OrderBy(i => i));
                Send(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC, reply);
            }
            return true;
        }
    }
}
