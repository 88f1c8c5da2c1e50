// Game server stand-in: the pets' world — the character's pets, mercenaries, bond books, encyclopedia, breeding lab and
// sacrifice formation. A pet is the protocol's own record, Proto_PetInfo, kept as the client receives it; its Index is its slot
// (0 to 4). Seeds write pets in protobuf's JSON form (the proto's field names: "Index", "Name", "PetSkills"...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace GameServer
{
    public partial class World
    {
        /// <summary>The bond books: by tribe (1-based, as PetSolderPanel names it), the pet kinds that may be submitted, each with the
        /// attribute bonuses (PetBondAttrConfig ids) and bond skills (PetBondPetConfig ids) it brings.</summary>
        public List<Proto_PetBond_Book> PetBondBooks = new List<Proto_PetBond_Book>();

        /// <summary>The skills the pet keeper teaches, as its skill window lists them (Index: the skill's id, Gold: its price).</summary>
        public List<Proto_SkillItem> PetSkillBook = new List<Proto_SkillItem>();

        /// <summary>The monster-breeding lab: what its feed items give and the pets it hatches.</summary>
        public MonsterBreed Breed = new MonsterBreed();

        private List<JsonNode> m_PetKinds;

        /// <summary>The pet kinds: the rows of the client's enemy table source (pet_tbcommenemybaseconfig.json), in its order.</summary>
        public List<JsonNode> PetKinds
        {
            get { return m_PetKinds ??= ConfigRows("pet_tbcommenemybaseconfig"); }
        }

        /// <summary>
        /// A new pet of the kind (ETTEMPNO) at level 1, its base values rolled up to five below the kind's, in slot index;
        /// null for an unknown kind.
        /// </summary>
        public Proto_PetInfo NewPet(int kindId, int index)
        {
            JsonNode k = PetKinds.Find(r => (int?)r["ETTEMPNO"] == kindId);
            if (k == null)
            {
                return null;
            }
            int Int(string column) => (int?)k[column] ?? 0;
            int Roll(string column) => Math.Max(1, Int(column) - Random.Shared.Next(0, 6));
            var pet = new Proto_PetInfo
            {
                Index = index, Id = kindId, Name = (string)k["ETNAME"], Tribe = Int("ETTRIBE"), Level = 1, MaxExp = 100,
                AnimationDataID = Int("ETIMGNUMBER"), Headid = Int("ETGET"), Rare = Int("ETRARE"), Slot = Int("ETSLOT"),
                Earth = Int("ETEARTHAT"), Water = Int("ETWATERAT"), Fire = Int("ETFIREAT"), Wind = Int("ETWINDAT"),
                ModCritical = Int("ETCRITICAL"), ModCounter = Int("ETCOUNTER"), ModHitRate = Int("ETHITRATE"), ModAvoid = Int("ETAVOIDRATE"),
                Poison = Int("ETPOISON"), Sleep = Int("ETSLEEP"), Stone = Int("ETSTONE"), Drunk = Int("ETDRUNK"), Confusion = Int("ETCONFUSION"), Amnesia = Int("ETAMNESIA"),
                Maxvitalbase = Int("ETBASEVITAL"), Maxstrbase = Int("ETBASESTR"), Maxtghbase = Int("ETBASETGH"), Maxquickbase = Int("ETBASEQUICK"), Maxmagicbase = Int("ETBASEMAGIC"),
                Nowvitalbase = Roll("ETBASEVITAL"), Nowstrbase = Roll("ETBASESTR"), Nowtghbase = Roll("ETBASETGH"), Nowquickbase = Roll("ETBASEQUICK"), Nowmagicbase = Roll("ETBASEMAGIC"),
            };
            pet.Totalbase = pet.Initbase = pet.Nowvitalbase + pet.Nowstrbase + pet.Nowtghbase + pet.Nowquickbase + pet.Nowmagicbase;
            pet.ResetInfo = new Proto_PetInfo_ResetInfo { IsReset = true };
            pet.Vital = pet.Nowvitalbase * 100;
            pet.Atk = pet.Nowstrbase * 100;
            pet.Def = pet.Nowtghbase * 100;
            pet.Quick = pet.Nowquickbase * 100;
            pet.Magic = pet.Nowmagicbase * 100;
            Derive(pet);
            pet.Hp = pet.MaxHp;
            pet.Mp = pet.MaxMp;
            pet.PetSkills.Add(new Proto_TechData { Index = 0, TechId = 1, SkillId = 1, Name = "攻击", Memo = "普通攻击", Level = 1, Use = true });
            return pet;
        }

        /// <summary>The values that the pet's five stats give (as Com_PetAttributeBase shows them); HP and MP stay within them.</summary>
        public static void Derive(Proto_PetInfo pet)
        {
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

        /// <summary>The rows of a config table source beside assets/server (assets/config-src/tables), none when it is missing.</summary>
        public List<JsonNode> ConfigRows(string table)
        {
            string file = Path.Combine(Folder, "..", "config-src", "tables", table + ".json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file))["rows"].AsArray().ToList() : new List<JsonNode>();
        }

        /// <summary>The row of a config table source whose key column holds id, or null.</summary>
        public JsonNode ConfigRow(string table, string key, int id)
        {
            return ConfigRows(table).Find(r => (int?)r[key] == id);
        }
    }

    public partial class Character
    {
        /// <summary>The pets carried, one a slot (Proto_PetInfo.Index, 0 to MaxPets - 1); a free slot has none.</summary>
        public List<Proto_PetInfo> Pets = new List<Proto_PetInfo>();

        public const int MaxPets = 5;

        /// <summary>The pets submitted to the bond books, at most one of a kind.</summary>
        public List<Proto_PetInfo> BondPets = new List<Proto_PetInfo>();

        /// <summary>The pet-sacrifice formation of the character.</summary>
        public PetSacrifice Sacrifice = new PetSacrifice();

        /// <summary>The breeding value fed into the lab so far.</summary>
        public int BreedValue;

        /// <summary>The pet kinds (ETTEMPNO) unlocked in the encyclopedia.</summary>
        public List<int> PetBook = new List<int>();

        /// <summary>The mercenary companions, one of which may fight beside the character (Status 1).</summary>
        public List<Mercenary> Mercenaries = new List<Mercenary>();

        /// <summary>The pet in the slot, or null.</summary>
        public Proto_PetInfo Pet(int index)
        {
            return Pets.Find(p => p.Index == index);
        }

        /// <summary>The lowest free pet slot, or -1 when all are taken.</summary>
        public int FreePetSlot()
        {
            for (int i = 0; i < MaxPets; i++)
            {
                if (Pet(i) == null)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>The pet-sacrifice formation: the kind of pet each of its 18 nodes asks for, and whether one was given.</summary>
    public class PetSacrifice
    {
        public const int Nodes = 18;
        public List<int> Petids = new List<int>();
        public List<bool> Status = new List<bool>();
    }

    /// <summary>The monster-breeding lab: a pet hatches when the value fed reaches Max; each feed item gives its value.</summary>
    public class MonsterBreed
    {
        public int Max = 100;
        public string Msg = "";
        public List<BreedItem> Items = new List<BreedItem>();
        /// <summary>The pet kinds (ETTEMPNO) a hatch may give.</summary>
        public List<int> Kinds = new List<int>();
    }

    public class BreedItem
    {
        public int Id;
        public int Value;
    }

    /// <summary>A mercenary companion: its portrait entry and its sheet (stats and skills, Proto_MercenaryPlayerInfo).</summary>
    public class Mercenary
    {
        public int Id;
        public int Level;
        public int Icon;
        /// <summary>1 fighting, 0 resting.</summary>
        public int Status;
        public Proto_MercenaryPlayerInfo Info;
    }

    /// <summary>Reads and writes protocol messages (Proto_PetInfo and the like) of the seed world in protobuf's JSON form.</summary>
    public class ProtoJsonConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type type)
        {
            return typeof(IMessage).IsAssignableFrom(type);
        }

        public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
        {
            return (JsonConverter)Activator.CreateInstance(typeof(Converter<>).MakeGenericType(type));
        }

        private class Converter<T> : JsonConverter<T> where T : IMessage, new()
        {
            public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                using JsonDocument doc = JsonDocument.ParseValue(ref reader);
                return (T)JsonParser.Default.Parse(doc.RootElement.GetRawText(), new T().Descriptor);
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                writer.WriteRawValue(JsonFormatter.Default.Format(value));
            }
        }
    }
}
