// Game server stand-in: the pets' handlers — the character's pets (pushes, screen actions, refinement, equipment, bond,
// encyclopedia), the pet keeper NPC (skills, release, mutation), mercenaries, the breeding lab and the pet sacrifice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>The pet slot that the open release window (CODE_PET_WINDOWS) is for; -1 when none is open.</summary>
        private int m_PetRecycle = -1;

        partial void RegisterPets()
        {
            Action<byte[]> charLogin = m_Handlers[LSSPROTO.LSSPROTO_CHARLOGIN_FUNC];
            m_Handlers[LSSPROTO.LSSPROTO_CHARLOGIN_FUNC] = data =>
            {
                charLogin(data);
                SendPets();
                if (m_Role?.Character != null)
                {
                    SendPetBond("总体数据", 0);
                }
            };
            m_Handlers[LSSPROTO.LSSPROTO_CHANGE_PET_NAME_FUNC] = OnChangePetName;
            m_Handlers[LSSPROTO.LSSPROTO_OPERATION_PET_FUNC] = OnOperationPet;
            m_Handlers[LSSPROTO.LSSPROTO_PET_POINT_FUNC] = OnPetPoint;
            m_Handlers[LSSPROTO.LSSPROTO_PET_RESET_FUNC] = OnPetReset;
            m_Handlers[LSSPROTO.LSSPROTO_ACCOMPANY_FUNC] = OnAccompany;
            m_Handlers[LSSPROTO.LSSPROTO_PETBOOK_FUNC] = OnPetBook;
            m_Handlers[LSSPROTO.LSSPROTO_PETBOND_FUNC] = OnPetBond;
            m_Handlers[LSSPROTO.LSSPROTO_PET_SACRIFICE] = OnPetSacrifice;
            m_Handlers[LSSPROTO.LSSPROTO_MONSTER_BREED_FUNC] = OnMonsterBreed;
            m_Handlers[LSSPROTO.LSSPROTO_PET_EQUIP_FUNC] = OnPetEquip;
            m_Handlers[LSSPROTO.LSSPROTO_SELECT_PET_WINDOWS_FUNC] = OnSelectPetWindows;
            m_Handlers[LSSPROTO.LSSPROTO_CODE_PET_WINDOWS_FUNC] = OnCodePetWindows;
            m_Handlers[LSSPROTO.LSSPROTO_PET_Mutation_FUNC] = OnPetMutation;
            Chain(LSSPROTO.LSSPROTO_PET_UPSTAR_FUNC, OnPetUpStar);
            NpcFuns["pet"] = OnPetKeeper;
            NpcReplies["pet"] = OnPetKeeperReply;
        }

        /// <summary>The player's own name for the pet (FreeName); its kind's name stays.</summary>
        private void OnChangePetName(byte[] data)
        {
            var msg = Proto_CS_ChangePetName.Parser.ParseFrom(data);
            Proto_PetInfo pet = m_Role?.Character?.Pet(msg.Havepetindex);
            if (pet == null || string.IsNullOrWhiteSpace(msg.Name))
            {
                return;
            }
            pet.FreeName = msg.Name.Trim();
            pet.HasChangedName = true;
            SendPet(pet.Index);
        }

        /// <summary>The battle status of all five slots at once (CHAR_PET_BATTLE: 0 rest, 1 standby, 2 fight, 3 field); one pet fights at most.</summary>
        private void OnOperationPet(byte[] data)
        {
            var msg = Proto_CS_OperationPet.Parser.ParseFrom(data);
            int[] status = { msg.Pet1, msg.Pet2, msg.Pet3, msg.Pet4, msg.Pet5 };
            if (m_Role?.Character == null || status.Count(s => s == 2) > 1)
            {
                return;
            }
            for (int i = 0; i < status.Length; i++)
            {
                Proto_PetInfo pet = m_Role.Character.Pet(i);
                if (pet != null && pet.DepartureBattleStatus != status[i])
                {
                    pet.DepartureBattleStatus = status[i];
                    SendPet(i);
                }
            }
        }

        /// <summary>
        /// "加点" spends free points (Pointvalue) on the five stats, "重置BP" gives all spent ones back; "宠物技能换位" swaps
        /// the skill slots Fromindex and Toindex of a pet. Stats are kept a hundred times the points.
        /// </summary>
        private void OnPetPoint(byte[] data)
        {
            var msg = Proto_CS_PetPoint.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Proto_PetInfo pet = c?.Pet(msg.Havepetindex);
            switch (msg.Type)
            {
                case "加点":
                    int[] add = { msg.Vital, msg.Str, msg.Tgh, msg.Quick, msg.Magic };
                    if (pet == null || add.Any(n => n < 0) || add.Sum() == 0 || add.Sum() > pet.Pointvalue)
                    {
                        SendNotice("可分配点数不足");
                        return;
                    }
                    pet.BpVital += msg.Vital;
                    pet.BpAtk += msg.Str;
                    pet.BpDef += msg.Tgh;
                    pet.BpQuick += msg.Quick;
                    pet.BpMagic += msg.Magic;
                    AddPoints(pet, msg.Vital, msg.Str, msg.Tgh, msg.Quick, msg.Magic);
                    break;
                case "重置BP":
                    if (pet == null)
                    {
                        return;
                    }
                    AddPoints(pet, -pet.BpVital, -pet.BpAtk, -pet.BpDef, -pet.BpQuick, -pet.BpMagic);
                    pet.BpVital = pet.BpAtk = pet.BpDef = pet.BpQuick = pet.BpMagic = 0;
                    break;
                case "宠物技能换位":
                    int slots = pet == null ? 0 : Math.Max(pet.Slot, pet.PetSkills.Count);
                    if (msg.Fromindex < 0 || msg.Toindex < 0 || msg.Fromindex >= slots || msg.Toindex >= slots)
                    {
                        return;
                    }
                    foreach (Proto_TechData skill in pet.PetSkills)
                    {
                        skill.Index = skill.Index == msg.Fromindex ? msg.Toindex : skill.Index == msg.Toindex ? msg.Fromindex : skill.Index;
                    }
                    break;
                default:
                    return;
            }
            SendPet(pet.Index);
            Send(LSSPROTO.LSSPROTO_PET_POINT_FUNC, new Proto_SC_PetPoint { Type = msg.Type });
        }

        /// <summary>
        /// Refinement of a pet's base values (ResetInfo): "宠物洗档" rolls new ones (up to the kind's maxima) for the unlocked stats, paid in crystal
        /// ("魔晶消耗") or refinement stones ("道具消耗") at the kind's price (pet_tbpetresetpriceconfig); "替换洗档" takes the roll;
        /// "宠物锁档" keeps stats out of the roll; "设置连续" sets the targets of repeated rolls.
        /// </summary>
        private void OnPetReset(byte[] data)
        {
            var msg = Proto_CS_PetReset.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Proto_PetInfo pet = c?.Pet(msg.Index);
            Proto_PetInfo_ResetInfo reset = pet?.ResetInfo;
            if (reset == null || !reset.IsReset)
            {
                return;
            }
            switch (msg.Type)
            {
                case "宠物洗档":
                    if (pet.Wild > 1)
                    {
                        SendNotice("该宠物暂时无法洗练");
                        return;
                    }
                    if (msg.CostType == "道具消耗")
                    {
                        if (c.StoneItem < reset.StoneItem)
                        {
                            SendNotice("神秘晶石不足");
                            return;
                        }
                        c.StoneItem -= reset.StoneItem;
                        SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONEITEM);
                    }
                    else if (!Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, reset.Crystal))
                    {
                        return;
                    }
                    int Roll(bool locked, int now, int max) => locked ? now : Math.Max(1, max - Random.Shared.Next(0, 9));
                    reset.Vitalbase = Roll(reset.VitalLock, pet.Nowvitalbase, pet.Maxvitalbase);
                    reset.Strbase = Roll(reset.StrLock, pet.Nowstrbase, pet.Maxstrbase);
                    reset.Tghbase = Roll(reset.TghLock, pet.Nowtghbase, pet.Maxtghbase);
                    reset.Quickbase = Roll(reset.QuickLock, pet.Nowquickbase, pet.Maxquickbase);
                    reset.Magicbase = Roll(reset.MagicLock, pet.Nowmagicbase, pet.Maxmagicbase);
                    reset.UseFlag = true;
                    reset.Luck++;
                    pet.PetResetTime++;
                    break;
                case "替换洗档":
                    if (!reset.UseFlag)
                    {
                        return;
                    }
                    pet.Vital += (reset.Vitalbase - pet.Nowvitalbase) * 100;
                    pet.Atk += (reset.Strbase - pet.Nowstrbase) * 100;
                    pet.Def += (reset.Tghbase - pet.Nowtghbase) * 100;
                    pet.Quick += (reset.Quickbase - pet.Nowquickbase) * 100;
                    pet.Magic += (reset.Magicbase - pet.Nowmagicbase) * 100;
                    pet.Nowvitalbase = reset.Vitalbase;
                    pet.Nowstrbase = reset.Strbase;
                    pet.Nowtghbase = reset.Tghbase;
                    pet.Nowquickbase = reset.Quickbase;
                    pet.Nowmagicbase = reset.Magicbase;
                    pet.Totalbase = pet.Nowvitalbase + pet.Nowstrbase + pet.Nowtghbase + pet.Nowquickbase + pet.Nowmagicbase;
                    World.Derive(pet);
                    reset.UseFlag = false;
                    break;
                case "宠物锁档":
                    reset.VitalLock = msg.VitalLock;
                    reset.StrLock = msg.StrLock;
                    reset.TghLock = msg.TghLock;
                    reset.QuickLock = msg.QuickLock;
                    reset.MagicLock = msg.MagicLock;
                    break;
                case "设置连续":
                    reset.VitalAuto = msg.VitalAuto;
                    reset.StrAuto = msg.StrAuto;
                    reset.TghAuto = msg.TghAuto;
                    reset.QuickAuto = msg.QuickAuto;
                    reset.MagicAuto = msg.MagicAuto;
                    break;
                default:
                    return;
            }
            SendPet(pet.Index);
            Send(LSSPROTO.LSSPROTO_PET_RESET_FUNC, new Proto_SC_PetReset { Type = msg.Type });
        }

        /// <summary>Moves points between the free pool and the five stats.</summary>
        private static void AddPoints(Proto_PetInfo pet, int vital, int str, int tgh, int quick, int magic)
        {
            pet.Pointvalue -= vital + str + tgh + quick + magic;
            pet.Vital += vital * 100;
            pet.Atk += str * 100;
            pet.Def += tgh * 100;
            pet.Quick += quick * 100;
            pet.Magic += magic * 100;
            World.Derive(pet);
        }

        /// <summary>Every pet slot of the character, as the client keeps them after entering the map.</summary>
        private void SendPets()
        {
            if (m_Role?.Character == null)
            {
                return;
            }
            for (int i = 0; i < Character.MaxPets; i++)
            {
                SendPet(i);
            }
        }

        /// <summary>
        /// One pet slot: UPDATE_PET with an entry for each field (the client copies the field its type names), or the
        /// slot emptied; then the pet's skills (PET_TECH), one entry a skill slot (Use false where it is empty).
        /// </summary>
        private void SendPet(int index)
        {
            string uid = m_Role.Cdkey;
            Proto_PetInfo pet = m_Role.Character.Pet(index);
            var update = new Proto_SC_UpdatePet { Index = index, Useflg = pet != null, KUid = uid };
            if (pet != null)
            {
                if (pet.ResetInfo != null)
                {
                    JsonNode price = m_World.ConfigRow("pet_tbpetresetpriceconfig", "Id", pet.Id);
                    pet.ResetInfo.Crystal = (int?)price?["Mojing"] ?? 0;
                    pet.ResetInfo.StoneItem = (int?)price?["Stone"] ?? 0;
                }
                Proto_PetInfo fields = pet.Clone();
                fields.PetSkills.Clear();
                foreach (PROTO_PET_TYPE type in Enum.GetValues<PROTO_PET_TYPE>().Where(t => t != PROTO_PET_TYPE.PROTO_PET_TYPE_NONE))
                {
                    update.Pets.Add(new Proto_PetData { Type = type, Pet = fields });
                }
            }
            Send(LSSPROTO.LSSPROTO_UPDATE_PET_FUNC, update);
            if (pet != null)
            {
                var tech = new Proto_SC_PetTech { Petindex = index, KUid = uid };
                for (int i = 0; i < Math.Max(pet.Slot, pet.PetSkills.Count); i++)
                {
                    tech.Skills.Add(pet.PetSkills.FirstOrDefault(k => k.Index == i) ?? new Proto_TechData { Index = i });
                }
                Send(LSSPROTO.LSSPROTO_PET_TECH_FUNC, tech);
            }
        }
    
        /// <summary>
        /// The mercenary screen: "头像数据" the portraits, "佣兵数据" one mercenary's sheet; "出战" sends it to fight (the one
        /// fighting before rests) and "休息" rests it, each answered with the portraits and the sheet again.
        /// </summary>
        private void OnAccompany(byte[] data)
        {
            var msg = Proto_CS_Accompany.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            Mercenary mercenary = c.Mercenaries.Find(m => m.Id == msg.Id);
            switch (msg.Type)
            {
                case "头像数据":
                    SendMercenaryHeads(c);
                    return;
                case "出战":
                case "休息":
                    if (mercenary == null)
                    {
                        return;
                    }
                    if (msg.Type == "出战")
                    {
                        c.Mercenaries.ForEach(m => m.Status = 0);
                    }
                    mercenary.Status = msg.Type == "出战" ? 1 : 0;
                    SendMercenaryHeads(c);
                    break;
                case "佣兵数据":
                    break;
                default:
                    return;
            }
            if (mercenary != null)
            {
                Send(LSSPROTO.LSSPROTO_ACCOMPANY_FUNC, new Proto_SC_Accompany { Type = "佣兵数据", PlayerInfo = mercenary.Info });
            }
        }

        private void SendMercenaryHeads(Character c)
        {
            var reply = new Proto_SC_Accompany { Type = "头像数据" };
            foreach (Mercenary m in c.Mercenaries)
            {
                reply.HeadInfoList.Add(new Proto_MercenaryHeadInfo { Id = m.Id, Level = m.Level, Name = m.Info.Name, Icon = m.Icon, Status = m.Status });
            }
            Send(LSSPROTO.LSSPROTO_ACCOMPANY_FUNC, reply);
        }
    
        /// <summary>
        /// The encyclopedia: "获取宠物图鉴列表" the kinds of a tribe (Id: tribe + 1), each flagged when the character has
        /// unlocked it; "获取宠物图鉴数据" one kind's sheet (Id: ETTEMPNO) with where it is caught and its refinement price.
        /// </summary>
        private void OnPetBook(byte[] data)
        {
            var msg = Proto_CS_PetBook.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            var reply = new Proto_SC_PetBook { KUid = msg.KUid };
            if (msg.Type == "获取宠物图鉴列表")
            {
                reply.Type = "发送宠物图鉴列表";
                foreach (JsonNode kind in m_World.PetKinds.Where(k => (int?)k["ETTRIBE"] == msg.Id - 1 && (int?)k["ETALBUMNO"] > 0))
                {
                    int id = (int)kind["ETTEMPNO"];
                    reply.Data2.Add(new Proto_PetBookList { Id = id, Flg = c.PetBook.Contains(id) ? 1 : 0 });
                }
            }
            else if (msg.Type == "获取宠物图鉴数据")
            {
                JsonNode kind = m_World.PetKinds.Find(k => (int?)k["ETTEMPNO"] == msg.Id);
                if (kind == null)
                {
                    return;
                }
                int Int(JsonNode row, string column) => (int?)row?[column] ?? 0;
                reply.Type = "发送宠物图鉴数据";
                reply.Data3 = new Proto_SC_PetBook_Data3
                {
                    Name = (string)kind["ETNAME"], Type = Int(kind, "ETRARE"), Flg = Int(kind, "ETALBUMCANPETFLG"),
                    Earth = Int(kind, "ETEARTHAT"), Water = Int(kind, "ETWATERAT"), Fire = Int(kind, "ETFIREAT"), Wind = Int(kind, "ETWINDAT"),
                    Maxvitalbase = Int(kind, "ETBASEVITAL"), Maxstrbase = Int(kind, "ETBASESTR"), Maxtghbase = Int(kind, "ETBASETGH"),
                    Maxquickbase = Int(kind, "ETBASEQUICK"), Maxmagicbase = Int(kind, "ETBASEMAGIC"), Slot = Int(kind, "ETSLOT"),
                    Critical = Int(kind, "ETCRITICAL"), Counter = Int(kind, "ETCOUNTER"), Hitrate = Int(kind, "ETHITRATE"), Avoidrate = Int(kind, "ETAVOIDRATE"),
                    Poison = Int(kind, "ETPOISON"), Sleep = Int(kind, "ETSLEEP"), Stone = Int(kind, "ETSTONE"), Drunk = Int(kind, "ETDRUNK"),
                    Confusion = Int(kind, "ETCONFUSION"), Amnesia = Int(kind, "ETAMNESIA"), AnimationDataID = Int(kind, "ETIMGNUMBER"),
                    Reset2 = Int(m_World.ConfigRow("pet_tbpetresetpriceconfig", "Id", msg.Id), "Mojing"),
                };
                JsonNode book = m_World.ConfigRow("pet_tbpetbookconfig", "Id", msg.Id);
                if (book != null)
                {
                    reply.Data3.Info = new Proto_SC_PetBook_Data3_Info
                    {
                        Desc = (string)book["Desc"], From = (string)book["From"], MapId = Int(book, "MapId"), X = Int(book, "X"), Y = Int(book, "Y"),
                    };
                }
            }
            else
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_PETBOOK_FUNC, reply);
        }
    
        /// <summary>
        /// The bond books: "提交宠物" moves a carried pet (PetIndex) of a kind the books hold into them, "卸下宠物" takes the
        /// submitted pet of that kind (PetId) back into a free slot; each is answered with the bonuses and skills now given.
        /// </summary>
        private void OnPetBond(byte[] data)
        {
            var msg = Proto_CS_PetBond.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            Proto_PetInfo pet;
            if (msg.Type == "提交宠物")
            {
                pet = c.Pet(msg.PetIndex);
                if (pet == null || !m_World.PetBondBooks.Any(b => b.Pet.Any(p => p.PetId == pet.Id)) || c.BondPets.Any(p => p.Id == pet.Id))
                {
                    SendNotice("该宠物无法提交");
                    return;
                }
                c.Pets.Remove(pet);
                c.BondPets.Add(pet);
                SendPet(msg.PetIndex);
            }
            else if (msg.Type == "卸下宠物")
            {
                pet = c.BondPets.Find(p => p.Id == msg.PetId);
                int slot = c.FreePetSlot();
                if (pet == null || slot < 0)
                {
                    SendNotice("宠物栏已满");
                    return;
                }
                c.BondPets.Remove(pet);
                pet.Index = slot;
                pet.DepartureBattleStatus = 0;
                c.Pets.Add(pet);
                SendPet(slot);
            }
            else
            {
                return;
            }
            SendPetBond(msg.Type, pet.Id);
        }

        /// <summary>
        /// The bond state: the books with the submitted kinds marked (only "总体数据" carries them), the bond skills
        /// (PetBondSkillConfig ids) and the attribute bonuses that the submitted pets give.
        /// </summary>
        private void SendPetBond(string type, int petId)
        {
            Character c = m_Role.Character;
            var reply = new Proto_SC_PetBond { Type = type, PetId = petId, KUid = m_Role.Cdkey };
            foreach (Proto_PetBond_Pet entry in m_World.PetBondBooks.SelectMany(b => b.Pet).Where(p => c.BondPets.Any(b => b.Id == p.PetId)))
            {
                foreach (int attrId in entry.AttrIds)
                {
                    JsonObject attrs = m_World.ConfigRow("pet_tbpetbondattrconfig", "Id", attrId)?["Attr"]?.AsObject();
                    foreach (var attr in attrs ?? new JsonObject())
                    {
                        reply.Attr[attr.Key] = (reply.Attr.TryGetValue(attr.Key, out int sum) ? sum : 0) + (int)attr.Value;
                    }
                }
                foreach (int bondId in entry.BondIds)
                {
                    int skill = (int?)m_World.ConfigRow("pet_tbpetbondpetconfig", "Id", bondId)?["SkillId"] ?? 0;
                    if (skill > 0 && !reply.Skill.Contains(skill))
                    {
                        reply.Skill.Add(skill);
                    }
                }
            }
            if (type == "总体数据")
            {
                foreach (Proto_PetBond_Book book in m_World.PetBondBooks)
                {
                    Proto_PetBond_Book mine = book.Clone();
                    foreach (Proto_PetBond_Pet p in mine.Pet)
                    {
                        p.Have = c.BondPets.Any(b => b.Id == p.PetId);
                    }
                    reply.Data.Add(mine);
                }
            }
            Send(LSSPROTO.LSSPROTO_PETBOND_FUNC, reply);
        }
    
        /// <summary>
        /// The pet-sacrifice formation (other_tbpetsacrificebaseconfig): "获取数据" shows it; "刷新阵位" rolls another kind for an
        /// open node (Index1, 1-based) for FlushSlotCost; "提交宠物" gives a carried pet (Index2) of the node's kind; "献祭完成"
        /// with every node given grants a pet of the first pool, and "献祭播放完成" then lays out a new formation.
        /// </summary>
        private void OnPetSacrifice(byte[] data)
        {
            var msg = Proto_CS_PetSacrifice.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            JsonNode config = m_World.ConfigRows("other_tbpetsacrificebaseconfig").FirstOrDefault();
            PetSacrifice formation = c.Sacrifice;
            int node = msg.Index1 - 1;
            bool open = node >= 0 && node < formation.Status.Count && !formation.Status[node];
            var reply = new Proto_SC_PetSacrifice { Type = msg.Type, Index1 = msg.Index1, KUid = msg.KUid };
            switch (msg.Type)
            {
                case "获取数据":
                    if (c.Level < ((int?)config?["OpenLevel"] ?? 0))
                    {
                        SendNotice((string)config["OpenLevelTip"]);
                        return;
                    }
                    if (formation.Petids.Count < PetSacrifice.Nodes)
                    {
                        NewFormation(formation, config);
                    }
                    break;
                case "刷新阵位":
                    JsonNode cost = config?["FlushSlotCost"]?.AsArray().FirstOrDefault();
                    if (!open)
                    {
                        SendNotice("该阵位无法刷新");
                        return;
                    }
                    if (!Pay(m_Role, (PROTO_CURRENCY)((int?)cost?["Id"] ?? 1), (int?)cost?["Count"] ?? 0))
                    {
                        return;
                    }
                    formation.Petids[node] = RollSacrificeKind(config);
                    break;
                case "提交宠物":
                    Proto_PetInfo pet = c.Pet(msg.Index2);
                    if (!open || pet == null || pet.Id != formation.Petids[node])
                    {
                        SendNotice("该宠物不符合阵位要求");
                        return;
                    }
                    c.Pets.Remove(pet);
                    formation.Status[node] = true;
                    SendPet(pet.Index);
                    break;
                case "献祭完成":
                    int slot = c.FreePetSlot();
                    if (formation.Status.Count < PetSacrifice.Nodes || formation.Status.Contains(false) || slot < 0)
                    {
                        SendNotice(slot < 0 ? "宠物栏已满" : "阵位尚未全部献祭");
                        return;
                    }
                    reply.Pet = m_World.NewPet(PoolKinds(0).FirstOrDefault(), slot);
                    c.Pets.Add(reply.Pet);
                    SendPet(slot);
                    break;
                case "献祭播放完成":
                    if (formation.Status.Contains(false))
                    {
                        return;
                    }
                    NewFormation(formation, config);
                    reply.Type = "获取数据";
                    break;
                default:
                    return;
            }
            reply.Status.Add(formation.Status);
            reply.Petids.Add(formation.Petids);
            Send(LSSPROTO.LSSPROTO_PET_SACRIFICE, reply);
        }

        private void NewFormation(PetSacrifice formation, JsonNode config)
        {
            formation.Petids.Clear();
            formation.Status.Clear();
            for (int i = 0; i < PetSacrifice.Nodes; i++)
            {
                formation.Petids.Add(RollSacrificeKind(config));
                formation.Status.Add(false);
            }
        }

        /// <summary>A kind drawn from the three pools (JK, YK, PK), the pool picked by the weights of FlushPoolWgt.</summary>
        private int RollSacrificeKind(JsonNode config)
        {
            int[] weights = config?["FlushPoolWgt"]?.AsArray().Select(w => (int)w).ToArray() ?? new int[0];
            int roll = Random.Shared.Next(Math.Max(1, weights.Sum()));
            int pool = 0;
            while (pool < weights.Length - 1 && roll >= weights[pool])
            {
                roll -= weights[pool++];
            }
            int[] kinds = PoolKinds(pool);
            return kinds.Length == 0 ? 0 : kinds[Random.Shared.Next(kinds.Length)];
        }

        private int[] PoolKinds(int pool)
        {
            string[] tables = { "other_tbpetjkpoollistconfig", "other_tbpetykpoollistconfig", "other_tbpetpkpoollistconfig" };
            return m_World.ConfigRows(tables[pool]).Select(r => (int)r["Petid"]).ToArray();
        }

    
        /// <summary>
        /// A pet's equipment (Proto_PetInfo.Equip, an item id): "穿戴装备" puts on the bag item of slot Grid, the one worn
        /// before going back to the bag; "卸下装备" takes it off into the bag.
        /// </summary>
        private void OnPetEquip(byte[] data)
        {
            var msg = Proto_CS_PetEquip.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Proto_PetInfo pet = c?.Pet(msg.Solt);
            if (pet == null)
            {
                return;
            }
            var changed = new List<int>();
            Item item = null;
            if (msg.Type == "穿戴装备")
            {
                item = c.ItemAt(msg.Grid);
                if (item == null || msg.Grid < 8)
                {
                    return;
                }
                c.TakeFrom(item, 1);
                changed.Add(msg.Grid);
            }
            else if (msg.Type != "卸下装备" || pet.Equip < 1)
            {
                return;
            }
            if (pet.Equip > 0)
            {
                List<int> back = c.AddItem(m_World, pet.Equip, 1);
                if (back == null)
                {
                    if (item != null)
                    {
                        c.AddItem(m_World, item.Id, 1);
                    }
                    SendNotice("背包已满");
                    return;
                }
                changed.AddRange(back);
            }
            pet.Equip = item?.Id ?? 0;
            SendItems(changed);
            SendPet(pet.Index);
        }

        /// <summary>
        /// The monster-breeding lab: "获取数据" shows it; "单个培养" feeds one of a feed item (ItemId), "一键培养" feeds all
        /// the feed items carried until the value is full; "孕育宠物" hatches a pet of the lab's kinds from a full value.
        /// </summary>
        private void OnMonsterBreed(byte[] data)
        {
            var msg = Proto_CS_MonsterBreed.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            MonsterBreed lab = m_World.Breed;
            switch (msg.Type)
            {
                case "获取数据":
                    break;
                case "单个培养":
                case "一键培养":
                    var fed = new List<int>();
                    foreach (BreedItem feed in lab.Items.Where(i => msg.Type == "一键培养" || i.Id == msg.ItemId))
                    {
                        while (c.BreedValue < lab.Max && c.CountItem(feed.Id) > 0 && (msg.Type == "一键培养" || fed.Count == 0))
                        {
                            fed.AddRange(c.TakeItem(feed.Id, 1));
                            c.BreedValue = Math.Min(lab.Max, c.BreedValue + feed.Value);
                        }
                    }
                    if (fed.Count == 0)
                    {
                        SendNotice(c.BreedValue >= lab.Max ? "培养值已满，请孕育宠物" : "培养道具不足");
                        return;
                    }
                    SendItems(fed);
                    break;
                case "孕育宠物":
                    int slot = c.FreePetSlot();
                    if (c.BreedValue < lab.Max || slot < 0 || lab.Kinds.Count == 0)
                    {
                        SendNotice(slot < 0 ? "宠物栏已满" : "培养值不足");
                        return;
                    }
                    Proto_PetInfo pet = m_World.NewPet(lab.Kinds[Random.Shared.Next(lab.Kinds.Count)], slot);
                    c.BreedValue = 0;
                    c.Pets.Add(pet);
                    if (!c.PetBook.Contains(pet.Id))
                    {
                        c.PetBook.Add(pet.Id);
                    }
                    SendPet(slot);
                    SendNotice("孕育成功，获得宠物【" + pet.Name + "】");
                    break;
                default:
                    return;
            }
            var reply = new Proto_SC_MonsterBreed { Msg = lab.Msg, Value = c.BreedValue, Max = lab.Max };
            foreach (BreedItem feed in lab.Items)
            {
                Proto_ItemData item = m_World.NewItem(feed.Id)?.ToProto(m_World) ?? new Proto_ItemData { Id = feed.Id };
                item.Pile = c.CountItem(feed.Id);
                reply.List.Add(item);
            }
            Send(LSSPROTO.LSSPROTO_MONSTER_BREED_FUNC, reply);
        }

        /// <summary>The pet keeper (an NPC of function "pet"): its window offers its services.</summary>
        private void OnPetKeeper(Npc npc)
        {
            SendWindow(npc, 0, new NpcWindow
            {
                Type = 0, Text = "我是宠物管理员，需要什么帮助？",
                Buttons = "65|学习宠物技能|66|遗忘宠物技能|67|宠物回收|68|宠物变异|2|取 消",
            });
        }

        /// <summary>
        /// The service picked in the pet keeper's window: the skill window to learn or forget (SKILL), or the list of pets
        /// to release (SELECT_PET_WINDOWS) or to mutate (PET_Mutation).
        /// </summary>
        private void OnPetKeeperReply(Npc npc, Proto_CS_Windows msg)
        {
            SendWindow(npc, msg.Seqno, new NpcWindow { Type = 4 });
            Character c = m_Role?.Character;
            if (c == null || !int.TryParse(msg.Data, out int line))
            {
                return;
            }
            string uid = m_Role.Cdkey;
            switch (line)
            {
                case 1:
                case 2:
                    var skills = new Proto_SC_Skill { Type = line == 1 ? "宠物学习技能" : "宠物技能遗忘", Objindex = npc.ObjIndex };
                    if (line == 1)
                    {
                        skills.Skill.Add(m_World.PetSkillBook);
                    }
                    Send(LSSPROTO.LSSPROTO_SKILL_FUNC, skills);
                    break;
                case 3:
                    var release = new Proto_SC_PetSelectWindows { Type = "宠物回收", KUid = uid };
                    release.List.Add(c.Pets.Where(p => p.DepartureBattleStatus != 2).Select(p => p.Index).OrderBy(i => i));
                    Send(LSSPROTO.LSSPROTO_SELECT_PET_WINDOWS_FUNC, release);
                    break;
                case 4:
                    var mutation = new Proto_SC_PetMutation { Type = "变异列表", KUid = uid };
                    mutation.List.Add(c.Pets.Where(p => !p.Mutation).Select(p => p.Index).OrderBy(i => i));
                    Send(LSSPROTO.LSSPROTO_PET_Mutation_FUNC, mutation);
                    break;
            }
        }

        /// <summary>
        /// SKILL at the pet keeper (handed on by OnSkill): "宠物学习技能" teaches a skill of its book (Buyindex) into a skill slot (Skillindex) of a pet
        /// (Petindex) for its price in gold; "宠物技能遗忘" empties the slot.
        /// </summary>
        private void OnPetSkill(Proto_CS_Skill msg)
        {
            Character c = m_Role?.Character;
            Npc npc = m_World.FindNpc(msg.Objindex, out GameMap map);
            Proto_PetInfo pet = c?.Pet(msg.Petindex);
            if (pet == null || npc?.Fun != "pet" || map != MyMap || msg.Skillindex < 0 || msg.Skillindex >= pet.Slot)
            {
                return;
            }
            var slot = new Proto_TechData { Index = msg.Skillindex };
            if (msg.Type == "宠物学习技能")
            {
                Proto_SkillItem taught = m_World.PetSkillBook.Find(k => k.Index == msg.Buyindex);
                if (taught == null)
                {
                    return;
                }
                if (pet.PetSkills.Any(k => k.Use && k.SkillId == taught.Index))
                {
                    SendNotice("该宠物已学会此技能");
                    return;
                }
                if (!Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, taught.Gold))
                {
                    return;
                }
                slot = new Proto_TechData
                {
                    Index = msg.Skillindex, TechId = taught.Index, SkillId = taught.Index, Name = taught.Name, Memo = taught.Info,
                    Level = taught.Level, Fp = taught.Mp, Use = true,
                };
            }
            else if (msg.Type != "宠物技能遗忘")
            {
                return;
            }
            Proto_TechData before = pet.PetSkills.FirstOrDefault(k => k.Index == msg.Skillindex);
            if (before != null)
            {
                pet.PetSkills.Remove(before);
            }
            pet.PetSkills.Add(slot);
            SendPet(pet.Index);
        }

        /// <summary>A pet picked in a server select window: for "宠物回收", the release window with the code and what it brings.</summary>
        private void OnSelectPetWindows(byte[] data)
        {
            var msg = Proto_CS_PetSelectWindows.Parser.ParseFrom(data);
            Proto_PetInfo pet = m_Role?.Character?.Pet(msg.PetIndex);
            if (msg.Type != "宠物回收" || pet == null || pet.DepartureBattleStatus == 2)
            {
                return;
            }
            m_PetRecycle = pet.Index;
            var window = new Proto_SC_PetCodeWindows { Type = msg.Type, PetIndex = pet.Index };
            window.Awards.Add(new Proto_AwardData { Tp = 3, Id = (int)PROTO_CURRENCY.PROTO_CURRENCY_GOLD, Count = RecycleGold(pet) });
            Send(LSSPROTO.LSSPROTO_CODE_PET_WINDOWS_FUNC, window);
        }

        /// <summary>The code of the release window was typed: the pet is released and its gold paid.</summary>
        private void OnCodePetWindows(byte[] data)
        {
            var msg = Proto_CS_PetCodeWindows.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Proto_PetInfo pet = c?.Pet(m_PetRecycle);
            m_PetRecycle = -1;
            if (msg.Type != "宠物回收" || pet == null)
            {
                return;
            }
            c.Pets.Remove(pet);
            SendPet(pet.Index);
            Credit(PROTO_CURRENCY.PROTO_CURRENCY_GOLD, RecycleGold(pet));
        }

        /// <summary>What releasing a pet brings: 50 gold a level.</summary>
        private static int RecycleGold(Proto_PetInfo pet)
        {
            return 50 * pet.Level;
        }

        /// <summary>"宠物升星" (PetManager's answer to the pets offered for an up-star card): one more star on each of the pet's five stats, five at most above its first stars, for one card.</summary>
        private bool OnPetUpStar(byte[] data)
        {
            var msg = Proto_CS_PetUpStar.Parser.ParseFrom(data);
            Proto_PetInfo pet = m_Role?.Character?.Pet(msg.Index);
            if (msg.Type != "宠物升星")
            {
                return false;
            }
            if (pet == null)
            {
                return true;
            }
            if (pet.NowVitalStar - pet.Initvitalstar >= 5)
            {
                SendNotice("该宠物已达最高星级");
                return true;
            }
            List<int> card = m_Role.Character.TakeItem(m_World.UpStarCard, 1);
            if (card == null)
            {
                SendNotice("宠物升星卡不足");
                return true;
            }
            SendItems(card);
            pet.NowVitalStar++;
            pet.NowStrStar++;
            pet.NowTghStar++;
            pet.NowQuickStar++;
            pet.NowMagicStar++;
            SendPet(pet.Index);
            return true;
        }

        /// <summary>"宠物变异": the pet mutates once, its critical, counter, hit and avoid rolled anew and shown on the pet screen.</summary>
        private void OnPetMutation(byte[] data)
        {
            var msg = Proto_CS_PetMutation.Parser.ParseFrom(data);
            Proto_PetInfo pet = m_Role?.Character?.Pet(msg.Index);
            if (msg.Type != "宠物变异" || pet == null)
            {
                return;
            }
            if (pet.Mutation)
            {
                SendNotice("该宠物已经变异");
                return;
            }
            pet.Mutation = true;
            pet.ModCritical += Random.Shared.Next(1, 11);
            pet.ModCounter += Random.Shared.Next(1, 11);
            pet.ModHitRate += Random.Shared.Next(1, 11);
            pet.ModAvoid += Random.Shared.Next(1, 11);
            SendPet(pet.Index);
            Send(LSSPROTO.LSSPROTO_PET_Mutation_FUNC, new Proto_SC_PetMutation
            {
                Type = "面板宠物变异", Critical = pet.ModCritical, Counter = pet.ModCounter, Hitrate = pet.ModHitRate, Avoid = pet.ModAvoid, KUid = m_Role.Cdkey,
            });
        }
    }
}
