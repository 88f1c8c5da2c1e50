// Game server stand-in: the item model — the character's bag and the item types. Item types are the rows of
// the client's item table source (assets/config-src/tables/item_tbitemconfig.json), so one row serves both sides.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class World
    {
        /// <summary>Bag cells that one purchase opens, and the price of the first purchase (each next one costs one more step).</summary>
        public int BagCells = 5;
        public int BagCellPrice = 500;

        /// <summary>Gathering: what each kind (page 1..3) yields, the work seconds one yield takes, the bag items that fit as tools.</summary>
        public List<List<int>> GatherProducts = new List<List<int>>();
        public int GatherSeconds = 60;
        public int GatherWorkHours = 8;
        public List<int> GatherTools = new List<int>();

        public CrystalRules CrystalRules = new CrystalRules();

        /// <summary>The pet up-star card (宠物升星卡), the item id the item tooltip offers to compound.</summary>
        public int UpStarCard = 661377;

        /// <summary>The recipes the make view lists, by kind.</summary>
        public List<RecipeKind> RecipeKinds = new List<RecipeKind>();

        private Dictionary<int, ItemType> m_ItemTypes;
        private List<GatherSpot> m_GatherSpots;

        /// <summary>The gathering spots: the rows of the client's collection table (kind 0..2 = page 1..3).</summary>
        public List<GatherSpot> GatherSpots
        {
            get
            {
                return m_GatherSpots ??= ConfigRows("collection_tbcollectionconfig").Select(r => r.Deserialize<GatherSpot>(Json)).ToList();
            }
        }

        /// <summary>The item types by id, read on first use from the config table source.</summary>
        public Dictionary<int, ItemType> ItemTypes
        {
            get
            {
                if (m_ItemTypes == null)
                {
                    var typeNames = ConfigRows("item_tbitemtypeconfig").ToDictionary(r => (int)r["Type"], r => (string)r["Name"]);
                    m_ItemTypes = ConfigRows("item_tbitemconfig").Select(r => r.Deserialize<ItemType>(Json)).ToDictionary(t => t.Id);
                    foreach (ItemType t in m_ItemTypes.Values)
                    {
                        typeNames.TryGetValue(t.Type, out t.TypeName);
                    }
                }
                return m_ItemTypes;
            }
        }

        /// <summary>A new piece of the item type, count in its pile; its equipment values rolled in the type's ranges. Null for an unknown id.</summary>
        public Item NewItem(int id, int count = 1)
        {
            if (!ItemTypes.TryGetValue(id, out ItemType t))
            {
                return null;
            }
            var r = Random.Shared;
            return new Item
            {
                Id = id, Pile = count,
                Durable = t.DurabilityMax > 0 ? t.DurabilityMax : -1, MaxDurable = t.DurabilityMax > 0 ? t.DurabilityMax : -1,
                Attack = r.Next(t.AttackMin, Math.Max(t.AttackMin, t.AttackMax) + 1),
                Defence = r.Next(t.DefenceMin, Math.Max(t.DefenceMin, t.DefenceMax) + 1),
                Agility = r.Next(t.AgilityMin, Math.Max(t.AgilityMin, t.AgilityMax) + 1),
                Magic = r.Next(t.MagicMin, Math.Max(t.MagicMin, t.MagicMax) + 1),
                Recovery = r.Next(t.RecoveryMin, Math.Max(t.RecoveryMin, t.RecoveryMax) + 1),
                Hp = r.Next(t.HpMin, Math.Max(t.HpMin, t.HpMax) + 1),
                Fp = r.Next(t.FpMin, Math.Max(t.FpMin, t.FpMax) + 1),
            };
        }
    }

    public partial class Character
    {
        /// <summary>Open slots, the 8 worn ones included: the bag is slots 8 .. ItemGridNum-1.</summary>
        public int ItemGridNum = 28;

        /// <summary>The items carried, each at its slot (Item.Index): 0-7 worn (head, cloth, weapon1, weapon2, boots, ring, trinket, crystal), 8 on the bag.</summary>
        public List<Item> Items = new List<Item>();

        public Gathering Gathering = new Gathering();

        public Crystal CrystalGrowth = new Crystal();

        /// <summary>The making skill: its level and the exp towards the next.</summary>
        public int MakeLevel = 1, MakeExp;

        public Item ItemAt(int index)
        {
            return Items.FirstOrDefault(i => i.Index == index);
        }

        /// <summary>The first empty bag slot, or -1 when the bag is full.</summary>
        public int FreeSlot()
        {
            for (int i = 8; i < ItemGridNum; i++)
            {
                if (ItemAt(i) == null)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>How many of the item type the bag holds (worn items not counted).</summary>
        public int CountItem(int id)
        {
            return Items.Where(i => i.Id == id && i.Index >= 8).Sum(i => i.Pile);
        }

        /// <summary>
        /// Puts count of the item type into the bag: onto its piles up to the type's pile size, then into empty slots.
        /// Returns the slots changed, or null (and changes nothing) when they don't fit or the id is unknown.
        /// </summary>
        public List<int> AddItem(World world, int id, int count)
        {
            if (!world.ItemTypes.TryGetValue(id, out ItemType t) || count <= 0)
            {
                return null;
            }
            int max = Math.Max(1, t.Maxremain);
            int room = Items.Where(i => i.Id == id && i.Index >= 8).Sum(i => max - Math.Min(max, i.Pile));
            for (int i = 8; i < ItemGridNum; i++)
            {
                room += ItemAt(i) == null ? max : 0;
            }
            if (room < count)
            {
                return null;
            }
            var changed = new List<int>();
            foreach (Item pile in Items.Where(i => i.Id == id && i.Index >= 8 && i.Pile < max).OrderBy(i => i.Index))
            {
                int n = Math.Min(count, max - pile.Pile);
                if (n > 0)
                {
                    pile.Pile += n;
                    count -= n;
                    changed.Add(pile.Index);
                }
            }
            while (count > 0)
            {
                Item item = world.NewItem(id, Math.Min(count, max));
                item.Index = FreeSlot();
                Items.Add(item);
                count -= item.Pile;
                changed.Add(item.Index);
            }
            return changed;
        }

        /// <summary>Takes count of the item type out of the bag, last slots first. Returns the slots changed, or null (and changes nothing) when there are too few.</summary>
        public List<int> TakeItem(int id, int count)
        {
            if (count <= 0 || CountItem(id) < count)
            {
                return null;
            }
            var changed = new List<int>();
            foreach (Item pile in Items.Where(i => i.Id == id && i.Index >= 8).OrderByDescending(i => i.Index).ToList())
            {
                int n = Math.Min(count, pile.Pile);
                TakeFrom(pile, n);
                count -= n;
                changed.Add(pile.Index);
                if (count == 0)
                {
                    break;
                }
            }
            return changed;
        }

        /// <summary>Takes n from the item's pile; the item leaves its slot when none are left.</summary>
        public void TakeFrom(Item item, int n)
        {
            item.Pile -= n;
            if (item.Pile <= 0)
            {
                Items.Remove(item);
            }
        }
    }

    /// <summary>A piece the character carries: its type, its slot and its own state.</summary>
    public class Item
    {
        public int Index;
        public int Id;
        public int Pile = 1;
        /// <summary>Durability now and at most; -1 for items that don't wear.</summary>
        public int Durable = -1, MaxDurable = -1;
        /// <summary>False until the piece is appraised (PROTO_ITEM_FLAG_APPRAISAL).</summary>
        public bool Appraised = true;
        public int Locked;
        /// <summary>Enhancement level.</summary>
        public int ForceNum;
        public int Quality;
        public int Attack, Defence, Agility, Magic, Recovery, Hp, Fp;
        /// <summary>Random attribute ids of an enhanced equipment.</summary>
        public int Randatt1, Randatt2, Randatt3, Randatt4;
        /// <summary>The gem set into it, as shown.</summary>
        public string Jewelry = "";
        /// <summary>Random attributes rolled by refining and not yet put on.</summary>
        public List<int> Refined = new List<int>();

        /// <summary>The random attributes on (Randatt1..4 that are set).</summary>
        public List<int> RandomAttrs()
        {
            return new[] { Randatt1, Randatt2, Randatt3, Randatt4 }.Where(a => a > 0).ToList();
        }

        public void SetRandomAttrs(List<int> attrs)
        {
            int At(int i) => i < attrs.Count ? attrs[i] : 0;
            Randatt1 = At(0);
            Randatt2 = At(1);
            Randatt3 = At(2);
            Randatt4 = At(3);
        }

        /// <summary>The item as the client's bag holds it; worn ones flagged equipped.</summary>
        public Proto_ItemData ToProto(World world)
        {
            world.ItemTypes.TryGetValue(Id, out ItemType t);
            t = t ?? new ItemType { Name = Id.ToString() };
            var flg = (Appraised ? PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_APPRAISAL : 0) | (Index < 8 ? PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_IS_EQUIP : 0);
            var data = new Proto_ItemData
            {
                Index = Index, Id = Id, Type = t.Type, Name = t.Name, TypeName = t.TypeName ?? "", Level = t.Level, Pile = Pile,
                Flg = flg, UseFlag = true, MaxDurable = MaxDurable, MinDurable = Durable, Locked = Locked, FroceNum = ForceNum,
                Quality = Quality, TypeUseFlag = t.Useaction != 0, Battleuseflg = t.Ableusebattle, Target = t.Target,
                Grano = t.Imagenumber, Jewelry = Jewelry,
                Randatt1 = Randatt1, Randatt2 = Randatt2, Randatt3 = Randatt3, Randatt4 = Randatt4,
            };
            if (t.Type < 23)
            {
                data.Equip = new Proto_EquipData
                {
                    AttackPower = Attack, DefencePower = Defence, Agility = Agility, MagicPower = Magic, Recovery = Recovery,
                    Hp = Hp, Forcepoint = Fp,
                };
            }
            return data;
        }
    }

    /// <summary>
    /// A character's gathering: the kind under way (Flg, page 1..3; 0 none) at which spot, the work seconds left and
    /// counted up to when (Unix seconds), the skill of each kind, the fitted tool and the gathered store (5 slots).
    /// </summary>
    public class Gathering
    {
        public int Flg, Place, Time;
        public long Since;
        public List<int> Level = new List<int> { 1, 1, 1 };
        public List<int> Exp = new List<int> { 0, 0, 0 };
        public Item Tool;
        public List<Item> Store = new List<Item>();

        public const int StoreSlots = 5;
    }

    /// <summary>The worn crystal's growth: level and exp, elements (earth, water, fire, wind; 10 points), injected fragments of each element, attributes by name.</summary>
    public class Crystal
    {
        public int Level = 1;
        public long Exp;
        public List<int> Elements = new List<int> { 10, 0, 0, 0 };
        public List<int> Fragments = new List<int> { 0, 0, 0, 0 };
        public Dictionary<string, int> Attrs = new Dictionary<string, int>();
    }

    /// <summary>
    /// The crystal's rules: each level's attribute sets (one is rolled), the fragment items of each element and how many make an
    /// element point, the exp items with their exp, the gold a point of durability and a reroll cost.
    /// </summary>
    public class CrystalRules
    {
        public List<List<List<CrystalAttr>>> Levels = new List<List<List<CrystalAttr>>>();
        public List<int> Fragments = new List<int> { 0, 0, 0, 0 };
        public int NeedNum = 10;
        public List<int> ExpItems = new List<int>();
        public List<int> ExpValues = new List<int>();
        public int RepairGold = 1, ResetGold = 100;
    }

    public class CrystalAttr
    {
        public string Type = "";
        public int Min, Max;
    }

    /// <summary>A kind of recipes (a group of the make view's list).</summary>
    public class RecipeKind
    {
        public string Name = "";
        public List<Recipe> Recipes = new List<Recipe>();
    }

    /// <summary>A recipe: its product (item id, also the recipe's id), the making level it needs, its gold and its materials ([item id, count]).</summary>
    public class Recipe
    {
        public int Item, Level = 1, Gold;
        public List<List<int>> Needs = new List<List<int>>();
    }

    /// <summary>A gathering spot (collection table row): its kind, the skill level it needs and where it is.</summary>
    public class GatherSpot
    {
        public int Id, Type, Level, Floor, X, Y;
        public string Name;
    }

    /// <summary>An item type: the columns of the config item row that the server uses.</summary>
    public class ItemType
    {
        public int Id;
        public string Name;
        /// <summary>The type's kind (below 23 equipment) and that kind's name (item_tbitemtypeconfig).</summary>
        public int Type;
        public string TypeName;
        public int Imagenumber;
        public int Cost;
        public int Level;
        /// <summary>Pile size.</summary>
        public int Maxremain;
        public int Ableusebattle;
        public int Target;
        public int Useaction;
        public int DurabilityMin, DurabilityMax;
        public int AttackMin, AttackMax, DefenceMin, DefenceMax, AgilityMin, AgilityMax, MagicMin, MagicMax;
        public int RecoveryMin, RecoveryMax, HpMin, HpMax, FpMin, FpMax;
        public bool Cansell;
    }
}
