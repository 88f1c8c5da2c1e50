// Game server stand-in: the crystal — the worn crystal's level, elements, fragments, attributes and durability (CRYSTAL).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// RoleManager.SendCrystal: the crystal's data (水晶数据), its level table (水晶配置), and its works — inject the bag's
        /// fragments, set the elements for fragments, repair its durability and reroll its attributes for gold, feed it exp items.
        /// Each work is answered with the crystal's data as it is then; a crystal must be worn.
        /// </summary>
        private void OnCrystal(byte[] data)
        {
            var msg = Proto_CS_Crystal.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            Item worn = c?.ItemAt(7);
            if (worn == null)
            {
                SendNotice("请先装备水晶");
                return;
            }
            Crystal x = c.CrystalGrowth;
            CrystalRules rules = m_World.CrystalRules;
            if (x.Attrs.Count == 0)
            {
                RollCrystal(x, rules);
            }
            var reply = new Proto_SC_Crystal { Type = "水晶数据", KUid = m_Role.Cdkey };
            switch (msg.Type)
            {
                case "水晶数据":
                    break;
                case "水晶配置":
                    reply.Type = "水晶配置";
                    reply.Conf.Add(rules.Levels.Select(level =>
                    {
                        var conf = new Proto_Crystal_Conf();
                        conf.AttrList.Add(level.Select(set =>
                        {
                            var attr = new Proto_Crystal_Attr();
                            attr.Attr.Add(set.Select(a => new Proto_Crystal_One { Type = a.Type, Min = a.Min, Max = a.Max }));
                            return attr;
                        }));
                        return conf;
                    }));
                    Send(LSSPROTO.LSSPROTO_CRYSTAL_FUNC, reply);
                    return;
                case "注入碎片":
                    var changed = new List<int>();
                    for (int e = 0; e < 4; e++)
                    {
                        int have = c.CountItem(rules.Fragments[e]);
                        if (have > 0)
                        {
                            changed.AddRange(c.TakeItem(rules.Fragments[e], have));
                            x.Fragments[e] += have;
                        }
                    }
                    if (changed.Count == 0)
                    {
                        SendNotice("背包内没有水晶碎片");
                        return;
                    }
                    SendItems(changed);
                    break;
                case "调整属性":
                    int[] points = { msg.Earth, msg.Water, msg.Fire, msg.Wind };
                    if (points.Any(p => p < 0) || points.Sum() != 10 || (points[0] > 0 && points[2] > 0) || (points[1] > 0 && points[3] > 0))
                    {
                        SendNotice("元素分配不正确");
                        return;
                    }
                    if (Enumerable.Range(0, 4).Any(e => x.Fragments[e] < points[e] * rules.NeedNum))
                    {
                        SendNotice("水晶碎片不足");
                        return;
                    }
                    for (int e = 0; e < 4; e++)
                    {
                        x.Fragments[e] -= points[e] * rules.NeedNum;
                    }
                    x.Elements = points.ToList();
                    break;
                case "修复耐久":
                    if (worn.Durable >= worn.MaxDurable || !Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, (worn.MaxDurable - worn.Durable) * rules.RepairGold))
                    {
                        return;
                    }
                    worn.Durable = worn.MaxDurable;
                    SendItems(worn.Index);
                    break;
                case "重置属性":
                    if (!Pay(m_Role, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, rules.ResetGold))
                    {
                        return;
                    }
                    RollCrystal(x, rules);
                    break;
                case "增加经验":
                case "使用经验道具":
                    int kind = msg.Type == "使用经验道具" ? msg.ExpItemType - 1 : Enumerable.Range(0, rules.ExpItems.Count).FirstOrDefault(k => c.CountItem(rules.ExpItems[k]) > 0, -1);
                    if (kind < 0 || kind >= rules.ExpItems.Count || c.CountItem(rules.ExpItems[kind]) == 0)
                    {
                        SendNotice("没有可以使用的经验道具");
                        return;
                    }
                    if (x.Level >= rules.Levels.Count)
                    {
                        SendNotice("水晶已达到最大等级");
                        return;
                    }
                    SendItems(c.TakeItem(rules.ExpItems[kind], 1));
                    x.Exp += rules.ExpValues[kind];
                    while (x.Level < rules.Levels.Count && x.Exp >= CrystalNextExp(x.Level))
                    {
                        x.Exp -= CrystalNextExp(x.Level);
                        x.Level++;
                        RollCrystalLevel(x, rules, x.Level);
                    }
                    break;
                case "获取经验道具":
                    int index = msg.ExpItemType - 1;
                    if (index < 0 || index >= rules.ExpItems.Count)
                    {
                        return;
                    }
                    reply.Type = "获取经验道具";
                    reply.ExpItem = m_World.NewItem(rules.ExpItems[index]).ToProto(m_World);
                    Send(LSSPROTO.LSSPROTO_CRYSTAL_FUNC, reply);
                    return;
                default:
                    return;
            }
            FillCrystal(reply, c, worn);
            Send(LSSPROTO.LSSPROTO_CRYSTAL_FUNC, reply);
        }

        private static long CrystalNextExp(int level)
        {
            return level * 100;
        }

        /// <summary>Rolls the crystal's attributes anew: one of each reached level's sets, each value in its range.</summary>
        private static void RollCrystal(Crystal x, CrystalRules rules)
        {
            x.Attrs = new Dictionary<string, int>();
            for (int level = 1; level <= x.Level && level <= rules.Levels.Count; level++)
            {
                RollCrystalLevel(x, rules, level);
            }
        }

        private static void RollCrystalLevel(Crystal x, CrystalRules rules, int level)
        {
            List<List<CrystalAttr>> sets = rules.Levels[level - 1];
            if (sets.Count == 0)
            {
                return;
            }
            foreach (CrystalAttr a in sets[Random.Shared.Next(sets.Count)])
            {
                x.Attrs.TryGetValue(a.Type, out int now);
                x.Attrs[a.Type] = now + Random.Shared.Next(a.Min, a.Max + 1);
            }
        }

        /// <summary>The crystal's data as CrystalPanel shows it, with how many of each exp item the bag holds.</summary>
        private void FillCrystal(Proto_SC_Crystal reply, Character c, Item worn)
        {
            Crystal x = c.CrystalGrowth;
            CrystalRules rules = m_World.CrystalRules;
            int Attr(string name) => x.Attrs.TryGetValue(name, out int v) ? v : 0;
            reply.ExpItemNums.Add(rules.ExpItems.Select(id => c.CountItem(id)));
            reply.CrystalData = new Proto_SC_Crystal_CrystalData
            {
                Neednum = rules.NeedNum, ResetPoint = rules.ResetGold, Level = x.Level, Exp = x.Exp, Nexpexp = CrystalNextExp(x.Level),
                Du = worn.Durable, Dumax = worn.MaxDurable,
                Earth = x.Elements[0], Water = x.Elements[1], Fire = x.Elements[2], Wind = x.Elements[3],
                Earthnum = x.Fragments[0], Waternum = x.Fragments[1], Firenum = x.Fragments[2], Windnum = x.Fragments[3],
                Attack = Attr("攻"), Def = Attr("防"), Quick = Attr("敏"), Magic = Attr("精神"), Sleep = Attr("睡耐"), Confusion = Attr("混耐"),
                Stone = Attr("石耐"), Amnesia = Attr("忘耐"), Poison = Attr("毒耐"), Drunk = Attr("酒耐"), Critical = Attr("必杀"),
                Counter = Attr("反击"), Avoid = Attr("闪避"), Hitrate = Attr("命中"), Hp = Attr("HP"), Mp = Attr("MP"), Mogong = Attr("魔攻"),
                Recovery = Attr("回复"),
            };
        }
    }
}
