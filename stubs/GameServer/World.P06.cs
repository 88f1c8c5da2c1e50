// Game server stand-in: the character's pets (part P06). A pet is the protocol's own record, Proto_PetInfo,
// kept as the client receives it; its Index is its slot (0 to 4). Seeds write pets in protobuf's JSON form (the proto's field names: "Index", "Name", "PetSkills"...).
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
        private List<JsonNode> m_PetKinds;

        /// <summary>The pet kinds: the rows of the client's enemy table source (pet_tbcommenemybaseconfig.json), in its order.</summary>
        public List<JsonNode> PetKinds
        {
            get { return m_PetKinds ??= ConfigRows("pet_tbcommenemybaseconfig"); }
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
