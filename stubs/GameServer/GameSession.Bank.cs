// Game server stand-in: the banks: the character's own bank (BANK) and the account's shared one
// (ACCOUNT_BANK) keep gold, items and pets moved from and to the character.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        private void OnBank(byte[] data, bool account)
        {
            var msg = Proto_CS_Bank.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null)
            {
                return;
            }
            Bank bank = account ? m_World.AccountOf(role).Bank : c.Bank;
            LSSPROTO id = account ? LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC : LSSPROTO.LSSPROTO_BANK_FUNC;
            switch (msg.Type)
            {
                case "存魔币":
                case "取魔币":
                    bool save = msg.Type == "存魔币";
                    if (msg.Num <= 0 || (save ? c.Gold : bank.Gold) < msg.Num)
                    {
                        SendNotice(role, "魔币不足");
                        return;
                    }
                    c.Gold += save ? -msg.Num : msg.Num;
                    bank.Gold += save ? msg.Num : -msg.Num;
                    SendMoney(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD);
                    Send(id, BankGold(role, bank));
                    return;
                case "存道具":
                    var saved = new List<int>();
                    foreach (int slot in msg.IndexList)
                    {
                        Item item = slot >= 8 ? c.ItemAt(slot) : null;
                        if (item == null || item.Locked != 0)
                        {
                            continue;
                        }
                        if (bank.Items.Count >= bank.ItemGrids)
                        {
                            SendNotice(role, "仓库已满");
                            break;
                        }
                        c.Items.Remove(item);
                        bank.Items.Add(item);
                        saved.Add(slot);
                    }
                    Renumber(bank);
                    SendItems(saved);
                    Send(id, BankItems(role, bank));
                    return;
                case "取道具":
                    var taken = new List<int>();
                    foreach (Item item in msg.IndexList.Select(i => bank.Items.Find(b => b.Index == i)).Where(i => i != null).ToList())
                    {
                        int slot = c.FreeSlot();
                        if (slot < 0)
                        {
                            SendNotice(role, "背包空间不足");
                            break;
                        }
                        Item moved = item;
                        if (msg.Num > 0 && msg.Num < item.Pile)
                        {
                            moved = m_World.NewItem(item.Id, msg.Num);
                            item.Pile -= msg.Num;
                        }
                        else
                        {
                            bank.Items.Remove(item);
                        }
                        moved.Index = slot;
                        c.Items.Add(moved);
                        taken.Add(slot);
                    }
                    Renumber(bank);
                    SendItems(taken);
                    Send(id, BankItems(role, bank));
                    return;
                case "存宠物":
                    Proto_PetInfo pet = c.Pet(msg.Index);
                    if (pet == null)
                    {
                        return;
                    }
                    if (bank.Pets.Count >= bank.PetGrids)
                    {
                        SendNotice(role, "宠物仓库已满");
                        return;
                    }
                    c.Pets.Remove(pet);
                    bank.Pets.Add(pet);
                    SendPet(msg.Index);
                    Send(id, BankPets(role, bank, account));
                    return;
                case "取宠物":
                    Proto_PetInfo stored = msg.Index >= 0 && msg.Index < bank.Pets.Count ? bank.Pets[msg.Index] : null;
                    int free = c.FreePetSlot();
                    if (stored == null)
                    {
                        return;
                    }
                    if (free < 0)
                    {
                        SendNotice(role, "宠物栏已满");
                        return;
                    }
                    bank.Pets.Remove(stored);
                    stored.Index = free;
                    c.Pets.Add(stored);
                    SendPet(free);
                    Send(id, BankPets(role, bank, account));
                    return;
                case "整理仓库":
                    bank.Items = bank.Items.OrderBy(i => i.Id).ThenByDescending(i => i.Pile).ToList();
                    Renumber(bank);
                    Send(id, BankItems(role, bank));
                    return;
                case "道具仓库扩展":
                case "宠物仓库扩展":
                    bool items = msg.Type == "道具仓库扩展";
                    var limits = m_World.ConfigRows(account ? "other_tbaccountbankbaseconfig" : "other_tbrolebankbaseconfig").FirstOrDefault();
                    int max = (int?)limits?[items ? "ITEMPOOLMAX" : "PETPOOLMAX"] ?? 0;
                    if ((items ? bank.ItemGrids : bank.PetGrids) >= max)
                    {
                        SendNotice(role, "仓库已扩展到最大");
                        return;
                    }
                    if (!Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, m_World.BankCellPrice))
                    {
                        return;
                    }
                    if (items)
                    {
                        bank.ItemGrids = Math.Min(max, bank.ItemGrids + 5);
                        Send(id, BankItems(role, bank));
                    }
                    else
                    {
                        bank.PetGrids += 1;
                        Send(id, BankPets(role, bank, account));
                    }
                    return;
                case "宠物信息":
                    Proto_PetInfo shown = msg.Index >= 0 && msg.Index < bank.Pets.Count ? bank.Pets[msg.Index] : null;
                    if (shown != null)
                    {
                        Send(id, new Proto_SC_Bank { Type = msg.Type, PetInfo = account ? null : shown, PetByte = account ? shown.ToByteString() : ByteString.Empty, KUid = role.Cdkey });
                    }
                    return;
                case "获取道具信息":
                    Proto_ItemData detail = bank.Items.Find(i => i.Index == msg.Index)?.ToProto(m_World);
                    if (detail != null)
                    {
                        Send(id, new Proto_SC_Bank
                        {
                            Type = "更新道具详细信息", ItemDetail = account ? null : detail, ItemByte = account ? detail.ToByteString() : ByteString.Empty, KUid = role.Cdkey,
                        });
                    }
                    return;
            }
        }

        /// <summary>The bank's cells are its items in order.</summary>
        private static void Renumber(Bank bank)
        {
            for (int i = 0; i < bank.Items.Count; i++)
            {
                bank.Items[i].Index = i;
            }
        }

        /// <summary>
        /// The bank's gold, items and pets, which the client keeps until the bank panel shows them; for the account
        /// bank also its cell counts.
        /// </summary>
        private void SendBankState(Role role, bool account)
        {
            Bank bank = account ? m_World.AccountOf(role).Bank : role.Character.Bank;
            LSSPROTO id = account ? LSSPROTO.LSSPROTO_ACCOUNT_BANK_FUNC : LSSPROTO.LSSPROTO_BANK_FUNC;
            Send(id, BankGold(role, bank));
            Send(id, BankItems(role, bank));
            Send(id, BankPets(role, bank, account));
            if (account)
            {
                Send(id, new Proto_SC_Bank { Type = "仓库信息", AitemSize = bank.ItemGrids, ApetSize = bank.PetGrids, KUid = role.Cdkey });
            }
        }

        private static Proto_SC_Bank BankGold(Role role, Bank bank)
        {
            return new Proto_SC_Bank { Type = "更新魔币", PickTotalNum = bank.Gold, KUid = role.Cdkey };
        }

        private Proto_SC_Bank BankItems(Role role, Bank bank)
        {
            var msg = new Proto_SC_Bank { Type = "更新道具", GridNum = bank.ItemGrids, KUid = role.Cdkey };
            msg.UpdateItem.Add(bank.Items.Select(i => new Proto_Bank_UpdateItem
            {
                Index = i.Index, Pile = i.Pile, GraNo = m_World.ItemTypes.TryGetValue(i.Id, out ItemType t) ? t.Imagenumber : i.Id,
                Flg = (int)(i.Appraised ? PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL : 0), UseFlag = true,
            }));
            return msg;
        }

        /// <summary>The bank's pets: in full for the character's bank, as bytes for the account's.</summary>
        private static Proto_SC_Bank BankPets(Role role, Bank bank, bool account)
        {
            var msg = new Proto_SC_Bank { Type = "更新宠物", GridNum = bank.PetGrids, KUid = role.Cdkey };
            for (int i = 0; i < bank.Pets.Count; i++)
            {
                msg.UpdatePet.Add(new Proto_Bank_UpdatePet
                {
                    Index = i, Pet = account ? null : bank.Pets[i], PetBytes = account ? bank.Pets[i].ToByteString() : ByteString.Empty,
                });
            }
            return msg;
        }
    }
}
