// Game server stand-in: part P06's handlers — the character's pets (pushes, screen actions, bond, book, refinement),
// mercenaries, the breeding lab and the pet sacrifice.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterP06()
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
        /// "加点" spends free points (Pointvalue) on the five stats, "重置BP" gives all spent ones back; "宠物换位" and "宠物技能换位"
        /// swap two pet slots or two skills of a pet. Stats are kept a hundred times the points.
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
                        if (c.StoneItemP01 < reset.StoneItem)
                        {
                            SendNotice("神秘晶石不足");
                            return;
                        }
                        c.StoneItemP01 -= reset.StoneItem;
                        var stones = new Proto_SC_UpdatePlayer { KUid = m_Role.Cdkey };
                        stones.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONEITEM, Stoneitem = c.StoneItemP01 });
                        Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, stones);
                    }
                    else if (!PayP08(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, reset.Crystal))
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
        /// slot emptied; then the pet's skills (PET_TECH).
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
                tech.Skills.Add(pet.PetSkills);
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
                    if (!PayP08(m_Role, (PROTO_CURRENCY)((int?)cost?["Id"] ?? 1), (int?)cost?["Count"] ?? 0))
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

    }
}
