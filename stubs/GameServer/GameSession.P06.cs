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
            };
            m_Handlers[LSSPROTO.LSSPROTO_CHANGE_PET_NAME_FUNC] = OnChangePetName;
            m_Handlers[LSSPROTO.LSSPROTO_OPERATION_PET_FUNC] = OnOperationPet;
            m_Handlers[LSSPROTO.LSSPROTO_PET_POINT_FUNC] = OnPetPoint;
            m_Handlers[LSSPROTO.LSSPROTO_ACCOMPANY_FUNC] = OnAccompany;
            m_Handlers[LSSPROTO.LSSPROTO_PETBOOK_FUNC] = OnPetBook;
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
                        SendMessageBox("宠物加点", "可分配点数不足");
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

        /// <summary>Moves points between the free pool and the five stats, and works out the values they give (as Com_PetAttributeBase shows them).</summary>
        private static void AddPoints(Proto_PetInfo pet, int vital, int str, int tgh, int quick, int magic)
        {
            pet.Pointvalue -= vital + str + tgh + quick + magic;
            pet.Vital += vital * 100;
            pet.Atk += str * 100;
            pet.Def += tgh * 100;
            pet.Quick += quick * 100;
            pet.Magic += magic * 100;
            double v = pet.Vital, a = pet.Atk, d = pet.Def, q = pet.Quick, m = pet.Magic;
            pet.MaxHp = (int)((v * 8 + a * 2 + d * 3 + q * 3 + m) * 0.01) + 20;
            pet.MaxMp = (int)((v + a * 2 + d * 2 + q * 2 + m * 10) * 0.01) + 20;
            pet.AttackPower = (int)((v * 0.2 + a * 2.7 + d * 0.3 + q * 0.3 + m * 0.2) * 0.01) + 20;
            pet.DefencePower = (int)((v * 0.2 + a * 0.3 + d * 3 + q * 0.3 + m * 0.2) * 0.01) + 20;
            pet.Agility = (int)((v * 0.1 + a * 0.2 + d * 0.2 + q * 2 + m * 0.1) * 0.01) + 20;
            pet.Recovery = (int)((v * 0.8 - a * 0.1 - d * 0.1 + q * 0.2 - m * 0.3) * 0.01) + 100;
            pet.MagicPower = (int)((-v * 0.3 - a * 0.1 + d * 0.2 - q * 0.1 + m * 0.8) * 0.01) + 100;
            pet.Hp = Math.Min(pet.Hp, pet.MaxHp);
            pet.Mp = Math.Min(pet.Mp, pet.MaxMp);
        }

        /// <summary>A server message box (NotifyManager shows it): the refusal of a request the client cannot check itself.</summary>
        private void SendMessageBox(string title, string text)
        {
            Send(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, new Proto_SC_MessageBox { Title = title, Msg = text });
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
    }
}
