// Game server stand-in: crafting — recipes and making (RECIPE), repair and appraisal (PRODUCTION), gems (GEM_FUNCTION)
// and equipment enhancement (EQUIP_FORCE), their costs from the world's recipes and the client's config rows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Registered from RegisterItems.</summary>
        private void RegisterMake()
        {
            m_Handlers[LSSPROTO.LSSPROTO_RECIPE_FUNC] = OnRecipe;
            m_Handlers[LSSPROTO.LSSPROTO_PRODUCTION_FUNC] = OnProduction;
            m_Handlers[LSSPROTO.LSSPROTO_GEM_FUNCTION] = OnGem;
            m_Handlers[LSSPROTO.LSSPROTO_EQUIP_FORCE_FUNC] = OnEquipForce;
        }

        /// <summary>MakeManager.SendRecipe: the recipe kinds (发送类型), one recipe (发送制造数据), or making it (制造道具).</summary>
        private void OnRecipe(byte[] data)
        {
            var msg = Proto_CS_Recipe.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            Recipe recipe = m_World.RecipeKinds.SelectMany(k => k.Recipes).FirstOrDefault(r => r.Item == msg.Id);
            var reply = new Proto_SC_Recipe { KUid = m_Role.Cdkey };
            switch (msg.Type)
            {
                case "获取类型":
                    reply.Type = "发送类型";
                    reply.Data1 = new Proto_RecipeType();
                    foreach (RecipeKind kind in m_World.RecipeKinds)
                    {
                        var info = new Proto_RecipeTypeInfo { Name = kind.Name, Level = c.MakeLevel };
                        info.Data.Add(kind.Recipes.Select(r => RecipeEntry(r)));
                        reply.Data1.List.Add(info);
                    }
                    break;
                case "获取数据":
                    if (recipe == null)
                    {
                        return;
                    }
                    reply.Type = "发送制造数据";
                    reply.Data2 = RecipeOne(c, recipe);
                    break;
                case "制造道具":
                    if (recipe == null || !Make(c, recipe, msg, reply.Item))
                    {
                        return;
                    }
                    reply.Type = "制造道具";
                    Send(LSSPROTO.LSSPROTO_RECIPE_FUNC, reply);
                    reply = new Proto_SC_Recipe { Type = "发送制造数据", Data2 = RecipeOne(c, recipe), KUid = m_Role.Cdkey };
                    break;
                default:
                    return;
            }
            Send(LSSPROTO.LSSPROTO_RECIPE_FUNC, reply);
        }

        /// <summary>A recipe in the kinds' list: its product, with the recipe's level and the product's id as Index (what MakeManager.Open looks for).</summary>
        private Proto_ItemData RecipeEntry(Recipe r)
        {
            Proto_ItemData entry = m_World.NewItem(r.Item).ToProto(m_World);
            entry.Index = r.Item;
            entry.Level = r.Level;
            return entry;
        }

        /// <summary>One recipe as the make view shows it: the product, what it needs against what the bag holds, how many can be made.</summary>
        private Proto_RecipeOne RecipeOne(Character c, Recipe r)
        {
            var one = new Proto_RecipeOne
            {
                Id = r.Item, Gold = r.Gold, Level = c.MakeLevel, Exp = c.MakeExp, Nextexp = MakeNextExp(c.MakeLevel),
                Item = RecipeEntry(r),
            };
            int max = r.Gold > 0 ? c.Gold / r.Gold : 99;
            foreach (List<int> need in r.Needs)
            {
                int have = c.CountItem(need[0]);
                one.Needitem.Add(new Proto_RecipeOne_Needitem { Data = m_World.NewItem(need[0]).ToProto(m_World), Allnum = have, Num = need[1] });
                max = Math.Min(max, have / need[1]);
            }
            one.Maxnum = max;
            one.Canmake = r.Level <= c.MakeLevel && max >= 1;
            return one;
        }

        private static long MakeNextExp(int level)
        {
            return level * 100;
        }

        /// <summary>
        /// Makes msg.Num of the recipe: checks the level, the materials and the gold (a gem to set, a quality stone or a perfecting
        /// item count one a piece), takes them and adds the products to the bag; equipment gets a quality (a quality stone
        /// raises the lowest), and pieces below the quality kept are sold at half their price. False, with a tip, when refused.
        /// </summary>
        private bool Make(Character c, Recipe r, Proto_CS_Recipe msg, ICollection<Proto_ItemData> made)
        {
            int num = Math.Max(1, msg.Num);
            Item gem = msg.Haveitemindex >= 8 ? c.ItemAt(msg.Haveitemindex) : null;
            Item stone = msg.QualityItemIndex >= 8 ? c.ItemAt(msg.QualityItemIndex) : null;
            Item perfect = msg.FirstGoodIndex >= 8 ? c.ItemAt(msg.FirstGoodIndex) : null;
            if (r.Level > c.MakeLevel)
            {
                SendNotice("制造等级不足");
                return false;
            }
            if (r.Needs.Any(n => c.CountItem(n[0]) < n[1] * num) || (gem != null && gem.Pile < num))
            {
                SendNotice("材料不足");
                return false;
            }
            if (c.Gold < r.Gold * num)
            {
                SendNotice("魔币不足");
                return false;
            }
            bool equip = TypeOf(m_World.NewItem(r.Item)).Type < 23;
            int free = Enumerable.Range(8, c.ItemGridNum - 8).Count(i => c.ItemAt(i) == null);
            if (free < (equip ? num : 1))
            {
                SendNotice("背包已满");
                return false;
            }
            var changed = new List<int>();
            foreach (List<int> need in r.Needs)
            {
                changed.AddRange(c.TakeItem(need[0], need[1] * num));
            }
            foreach (Item used in new[] { gem, stone, perfect }.Where(i => i != null))
            {
                c.TakeFrom(used, used == gem ? num : 1);
                changed.Add(used.Index);
            }
            c.Gold -= r.Gold * num;
            int sold = 0;
            for (int i = 0; i < num; i++)
            {
                if (!equip)
                {
                    changed.AddRange(c.AddItem(m_World, r.Item, 1));
                    continue;
                }
                Item piece = m_World.NewItem(r.Item);
                piece.Quality = Math.Max(stone != null ? 3 : 1, Random.Shared.Next(1, 5));
                if (perfect != null)
                {
                    ItemType t = TypeOf(piece);
                    piece.Attack = t.AttackMax;
                    piece.Defence = t.DefenceMax;
                    piece.Agility = t.AgilityMax;
                    piece.Magic = t.MagicMax;
                }
                if (gem != null)
                {
                    piece.Jewelry = "镶嵌：" + TypeOf(gem).Name;
                }
                if (piece.Quality - 1 < msg.GetQuality)
                {
                    sold += TypeOf(piece).Cost / 2;
                    continue;
                }
                piece.Index = c.FreeSlot();
                c.Items.Add(piece);
                changed.Add(piece.Index);
                made.Add(piece.ToProto(m_World));
            }
            if (!equip)
            {
                made.Add(m_World.NewItem(r.Item, num).ToProto(m_World));
            }
            c.Gold += sold;
            c.MakeExp += 10 * num;
            while (c.MakeExp >= MakeNextExp(c.MakeLevel))
            {
                c.MakeExp -= (int)MakeNextExp(c.MakeLevel);
                c.MakeLevel++;
            }
            SendItems(changed);
            SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD);
            return true;
        }

        /// <summary>
        /// MakeManager.SendProduction: repair (修理道具; with a same piece of no higher quality as sacrifice, Flg 1, a perfect
        /// repair at makePanel's price) or appraisal (鉴定道具) of a bag piece, paid in gold; the answer's Flg 0 is success.
        /// </summary>
        private void OnProduction(byte[] data)
        {
            var msg = Proto_CS_Production.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Item item = c?.ItemAt(msg.Haveitemindex);
            if (item == null)
            {
                return;
            }
            var reply = new Proto_SC_Production { Flg = 1 };
            if (msg.Type == "修理道具")
            {
                reply.Type = "发送修理数据";
                Item sacrifice = msg.Flg == 1 ? c.ItemAt(msg.Haveitemindex2) : null;
                bool perfect = sacrifice != null && sacrifice.Id == item.Id && sacrifice != item && sacrifice.Quality <= item.Quality;
                int cost = perfect ? PerfectRepairCost(item.Quality, sacrifice.Quality) : RepairCost(item);
                if (msg.Flg == 1 && !perfect)
                {
                    SendNotice("当前物品不可放入");
                }
                else if (RepairCost(item) > 0 && Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, cost))
                {
                    Repair(item, perfect);
                    if (perfect)
                    {
                        c.TakeFrom(sacrifice, 1);
                        SendItems(sacrifice.Index);
                    }
                    SendItems(item.Index);
                    reply.Flg = 0;
                }
            }
            else if (msg.Type == "鉴定道具")
            {
                reply.Type = "发送鉴定数据";
                if (!item.Appraised && Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, AppraiseCost(item)))
                {
                    item.Appraised = true;
                    SendItems(item.Index);
                    reply.Flg = 0;
                }
            }
            else
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_PRODUCTION_FUNC, reply);
        }

        /// <summary>makePanel's perfect-repair price: 2000 doubled per quality of the piece, doubled again per quality the sacrifice lacks.</summary>
        private static int PerfectRepairCost(int quality, int sacrificeQuality)
        {
            int cost = 2000 << Math.Clamp(quality, 0, 4);
            return cost << Math.Max(0, quality - sacrificeQuality);
        }

        /// <summary>
        /// MakeManager.SendGemMessage: three (the config's Bsxl/Bssj) same gems with the level's gold and items become one random
        /// gem of the same level (宝石洗练) or, at the level's success rate, of the next (宝石升阶; a failure costs the gold only).
        /// </summary>
        private void OnGem(byte[] data)
        {
            var msg = Proto_CS_GemFunction.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            List<List<int>> families = m_World.ConfigRows("item_tbgemlvidsconfig").Select(r => r["Lvids"].AsArray().Select(v => (int)v).ToList()).ToList();
            List<int> family = families.FirstOrDefault(f => f.Contains(msg.Id));
            JsonNode baseRow = m_World.ConfigRows("item_tbgembaseconfig").FirstOrDefault();
            if (c == null || family == null || baseRow == null)
            {
                return;
            }
            int level = family.IndexOf(msg.Id) + 1;
            bool wash = msg.Type == "宝石洗练";
            if (!wash && msg.Type != "宝石升阶")
            {
                return;
            }
            JsonNode cost = m_World.ConfigRow("item_tbgemcostconfig", "Lv", level);
            int need = (int)baseRow[wash ? "Bsxl" : "Bssj"];
            List<int> targets = families.Where(f => f.Count > (wash ? level - 1 : level)).Select(f => f[wash ? level - 1 : level]).ToList();
            if (cost == null || targets.Count == 0)
            {
                SendNotice("宝石已达最高等级");
                return;
            }
            List<List<int>> items = cost[wash ? "XlCostItem" : "SjCostItem"].AsArray().Select(a => new List<int> { (int)a["Id"], (int)a["Count"] }).ToList();
            if (c.CountItem(msg.Id) < need || items.Any(i => c.CountItem(i[0]) < i[1]))
            {
                SendNotice("材料不足");
                return;
            }
            if (!Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, (int)cost[wash ? "Xlmb" : "Sjmb"]))
            {
                return;
            }
            var reply = new Proto_SC_Production { Type = "宝石更新", Flg = 1 };
            if (Random.Shared.Next(10000) < (int)cost[wash ? "Xlrate" : "Sjrate"])
            {
                var changed = c.TakeItem(msg.Id, need);
                items.ForEach(i => changed.AddRange(c.TakeItem(i[0], i[1])));
                changed.AddRange(c.AddItem(m_World, targets[Random.Shared.Next(targets.Count)], 1) ?? new List<int>());
                SendItems(changed);
                reply.Flg = 0;
            }
            else
            {
                SendNotice(wash ? "洗练失败" : "升阶失败");
            }
            Send(LSSPROTO.LSSPROTO_GEM_FUNCTION, reply);
        }

        /// <summary>
        /// MakeManager.SendIntensifyMessage on the piece at Gird: 装备强化 raises its enhancement (up to 4 a quality step, at the
        /// cost of the next level's config row; each fourth level adds a random attribute), 装备精炼 rolls its random attributes
        /// anew for the refine cost (kept aside), 属性替换 puts the rolled ones on.
        /// </summary>
        private void OnEquipForce(byte[] data)
        {
            var msg = Proto_CS_EquipForce.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Item item = c?.ItemAt(msg.Gird);
            if (item == null || item.Quality <= 0)
            {
                return;
            }
            List<int> pool = m_World.ConfigRows("item_tbequipforceattrpoolconfig").Select(r => (int)r["Id"]).ToList();
            JsonNode baseRow = m_World.ConfigRows("item_tbequipforcebaseconfig").FirstOrDefault();
            switch (msg.Type)
            {
                case "装备强化":
                    JsonNode cost = m_World.ConfigRow("item_tbequipforcecostconfig", "Id", Math.Min(16, item.ForceNum + 1));
                    if (item.ForceNum >= item.Quality * 4 || cost == null)
                    {
                        SendNotice("已达强化上限");
                        return;
                    }
                    JsonNode price = cost["Cost"][0];
                    if (!Pay(m_Role, (PROTO_CURRENCY)(int)price["Id"], (int)price["Count"]))
                    {
                        return;
                    }
                    item.ForceNum++;
                    if (item.ForceNum % 4 == 0 && pool.Count > 0)
                    {
                        item.SetRandomAttrs(item.RandomAttrs().Append(pool[Random.Shared.Next(pool.Count)]).Take(4).ToList());
                    }
                    break;
                case "装备精炼":
                    JsonNode refine = baseRow?["RefineCost"]?[0];
                    if (refine == null || pool.Count == 0 || !Pay(m_Role, (PROTO_CURRENCY)(int)refine["Id"], (int)refine["Count"]))
                    {
                        return;
                    }
                    item.Refined = Enumerable.Range(0, Math.Max(1, item.RandomAttrs().Count)).Select(_ => pool[Random.Shared.Next(pool.Count)]).ToList();
                    break;
                case "属性替换":
                    if (item.Refined.Count == 0)
                    {
                        SendNotice("请先精炼");
                        return;
                    }
                    item.SetRandomAttrs(item.Refined);
                    item.Refined = new List<int>();
                    break;
                default:
                    return;
            }
            SendItems(item.Index);
        }
    }
}
