// Game server stand-in: the paid promotions, tabs of the activity panel: first top-up, accumulated
// top-up, the supreme card, the month cards and the investment plan. What they sell is bought through top-up
// orders, which stay unpaid until a test's own call pays them (World.MarkPaid); their rewards follow the config rows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        private const int DaySeconds = 86400, CardDays = 30;

        /// <summary>The pages of the paid promotions; the other promotions' pages are answered by the activities' handlers.</summary>
        private static readonly string[] PromotionKinds = { "首充奖励", "累充活动", "至尊特权", "特权月卡", "萌子理财" };

        /// <summary>
        /// "活动列表": the promotions' titles and the ladders'; "活动信息" one paid promotion's page; the claims and settings of a
        /// promotion, each answered with its page again. Other activity requests go on to the activities' handler.
        /// </summary>
        private bool OnPromotion(Proto_CS_Activity msg, Role role)
        {
            Promotion promo = m_World.Promotions.Find(p => p.Id == (msg.Type == "活动信息" ? msg.Id : msg.ActivityId));
            if (msg.Type == "活动列表")
            {
                var list = new Proto_SC_Activity { Type = msg.Type, KUid = role.Cdkey };
                list.Titles.Add(m_World.Promotions.Select(p => new Proto_ActivityTitleData { Id = p.Id, Name = p.Name }));
                list.Titles.Add(m_World.Ladders.Select(l => new Proto_ActivityTitleData { Id = l.ActivityId, Name = l.Type }));
                Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, list);
                return true;
            }
            if (promo == null || !PromotionKinds.Contains(promo.Kind))
            {
                return false;
            }
            Character c = role.Character;
            PaidPromotions s = c.Promotions;
            int now = Now();
            switch (msg.Type)
            {
                case "领取首充奖励":
                    if (c.RechargeTotal > 0 && !s.FirstClaimed)
                    {
                        JsonNode first = m_World.ConfigRows("active_tbfirstrechargeconfig").FirstOrDefault();
                        var special = first["SpecialItem"].AsArray().Select(n => (int)n).ToList();
                        s.FirstClaimed = true;
                        Give(role, PromotionAwards(first["Awards"]).Append((1, special[0], special.Count > 1 ? special[1] : 1)));
                    }
                    break;
                case "累充奖励领取":
                    JsonNode tier = m_World.ConfigRow("active_tbtotalrechargeconfig", "Id", msg.Id);
                    if (tier != null && c.RechargeTotal >= (int)tier["NeedScore"] && !s.TotalClaimed.Contains(msg.Id))
                    {
                        s.TotalClaimed.Add(msg.Id);
                        Give(role, PromotionAwards(tier["GoAward"]));
                    }
                    break;
                case "修改设置":
                    if (msg.Id == 1 || msg.Id == 2)
                    {
                        s.SupremeSettings[2 - msg.Id] = msg.Index == 1;
                    }
                    break;
                case "领取每日奖励":
                case "领取每月奖励":
                case "领取永久奖励":
                    int slot = msg.Type == "领取每日奖励" ? 0 : msg.Type == "领取每月奖励" ? 1 : 2;
                    if (promo.Kind == "特权月卡")
                    {
                        if (s.TqkTime > now && s.TqkDay != now / DaySeconds)
                        {
                            s.TqkDay = now / DaySeconds;
                            Give(role, PromotionAwards(m_World.ConfigRows("active_tbadvvipcardconfig").First()["DayGet"]));
                        }
                    }
                    else if (SupremeState(s, slot, now) == 2)
                    {
                        s.SupremeClaimed[slot] = slot == 0 ? now / DaySeconds : slot == 1 ? Month(now) : 1;
                        Give(role, PromotionAwards(m_World.ConfigRows("active_tbvipcardconfig").First()[new[] { "DayGet", "MonthGet", "ForeverGet" }[slot]]));
                    }
                    break;
                case "开启自动销毁卡片":
                case "关闭自动销毁卡片":
                    s.TqkDele = msg.Type == "开启自动销毁卡片";
                    break;
                case "开启走路不遇敌":
                case "关闭走路不遇敌":
                    s.Noencount = msg.Type == "开启走路不遇敌";
                    break;
                case "续费畅玩卡":
                case "续费畅享卡":
                    JsonNode adv = m_World.ConfigRows("active_tbadvvipcardconfig").First();
                    bool play = msg.Type == "续费畅玩卡";
                    // A renewal extends a running card: one that was never bought is bought with money (its recharge row).
                    if ((play ? s.ZzkTime : s.TqkTime) > now && Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE, (int)adv[play ? "SupermeCost" : "PricilegeCost"]))
                    {
                        ExtendCard(role, play);
                    }
                    break;
                case "领取奖励":
                    JsonNode step = m_World.ConfigRow("active_tbinvestconfig", "Id", msg.Id);
                    if (step != null && s.InvestBought && c.Level >= (int)step["NeedLevel"] && !s.InvestClaimed.Contains(msg.Id))
                    {
                        s.InvestClaimed.Add(msg.Id);
                        Give(role, PromotionAwards(step["Reward"]));
                    }
                    break;
                case "活动信息":
                    break;
                default:
                    return false;
            }
            Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, PromotionPage(role, promo));
            return true;
        }

        /// <summary>A promotion's page: its Type names the tab that the activity panel shows.</summary>
        private Proto_SC_Activity PromotionPage(Role role, Promotion promo)
        {
            Character c = role.Character;
            PaidPromotions s = c.Promotions;
            int now = Now();
            var page = new Proto_SC_Activity { Type = promo.Kind, ActivityId = promo.Id, KUid = role.Cdkey };
            switch (promo.Kind)
            {
                case "首充奖励":
                    page.Status = c.RechargeTotal == 0 ? 0 : s.FirstClaimed ? 2 : 1;
                    break;
                case "累充活动":
                    page.Time = promo.End.ToString();
                    page.Msg = DateTimeOffset.FromUnixTimeSeconds(promo.End).LocalDateTime.ToString("yyyy-MM-dd") + "结束";
                    page.SevenDaysIntegral = c.RechargeTotal;
                    page.SevenDaysBox.Add(m_World.ConfigRows("active_tbtotalrechargeconfig").Select(t =>
                        s.TotalClaimed.Contains((int)t["Id"]) ? 2 : c.RechargeTotal >= (int)t["NeedScore"] ? 1 : 0));
                    break;
                case "至尊特权":
                    page.Status = s.SupremeUntil != 0 ? 1 : 0;
                    page.Price = s.SupremeUntil > 0 ? s.SupremeUntil : 0;
                    page.Month.Add(s.SupremeSettings);
                    for (int slot = 0; slot < 3; slot++)
                    {
                        page.ListInfo.Add(new Proto_ActivityData
                        {
                            Id = slot + 1, Status = SupremeState(s, slot, now),
                            Time = slot == 0 ? (now / DaySeconds + 1) * DaySeconds : slot == 1 ? NextMonth(now) : 0,
                        });
                    }
                    break;
                case "特权月卡":
                    page.TqkTime = s.TqkTime;
                    page.ZzkTime = s.ZzkTime;
                    page.TqkbDay = s.TqkDay == now / DaySeconds;
                    page.TqkDele = s.TqkDele;
                    page.Noencount = s.Noencount;
                    break;
                case "萌子理财":
                    page.Status = s.InvestBought ? 1 : 0;
                    page.SevenDaysBox.Add(m_World.ConfigRows("active_tbinvestconfig").Select(t => s.InvestClaimed.Contains((int)t["Id"]) ? 1 : 0));
                    break;
            }
            return page;
        }

        /// <summary>A supreme card reward (0 daily, 1 monthly, 2 forever): 1 not reached, 2 to claim, 3 claimed.</summary>
        private static int SupremeState(PaidPromotions s, int slot, int now)
        {
            bool active = s.SupremeUntil == -1 || s.SupremeUntil > now;
            if (!active || slot == 2 && s.SupremeUntil != -1)
            {
                return 1;
            }
            int period = slot == 0 ? now / DaySeconds : slot == 1 ? Month(now) : 1;
            return s.SupremeClaimed[slot] == period ? 3 : 2;
        }

        private static int Month(int now)
        {
            DateTime t = DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime;
            return t.Year * 12 + t.Month;
        }

        private static int NextMonth(int now)
        {
            DateTime t = DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime;
            return (int)new DateTimeOffset(new DateTime(t.Year, t.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(1)).ToUnixTimeSeconds();
        }

        /// <summary>Config awards (award_s rows) as (type, id, count).</summary>
        private static IEnumerable<(int Type, int Id, int Count)> PromotionAwards(JsonNode awards)
        {
            return awards?.AsArray().Select(a => ((int)a["Type"], (int)a["Id"], (int)a["Count"])).ToList() ?? new List<(int, int, int)>();
        }

        /// <summary>Thirty more days of the play card (畅玩卡, the character's SUPREME_TIME) or the enjoy card (畅享卡).</summary>
        private void ExtendCard(Role role, bool play)
        {
            PaidPromotions s = role.Character.Promotions;
            int from = Math.Max(Now(), play ? s.ZzkTime : s.TqkTime) + CardDays * DaySeconds;
            if (play)
            {
                s.ZzkTime = from;
                SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SUPREME_TIME, p => p.SupremeTime = s.ZzkTime);
            }
            else
            {
                s.TqkTime = from;
                SendPlayerField(role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_PRIVILEGE_TIME, p => p.PrivilegeTime = s.TqkTime);
            }
        }

        /// <summary>
        /// A paid order of a Type 2 row (a test's own call pays it: World.MarkPaid): row 1 the investment plan, 8 the
        /// supreme card for good, 9 for thirty days, 27 the enjoy card, 28 the play card, 29 the weekly sign-in's advanced
        /// rewards, a flash sale's row (its ChargeId) its goods.
        /// </summary>
        public void GrantOrder(int rechargeId)
        {
            PaidPromotions s = m_Role.Character.Promotions;
            FlashGoods flash = m_World.FlashSales.Find(g => g.ChargeId == rechargeId);
            if (rechargeId == 1)
            {
                s.InvestBought = true;
            }
            else if (flash != null)
            {
                flash.Nums--;
                m_Role.Character.FlashPay.Remove(flash.GoodsId);
                Give(m_Role, new[] { FlashAward(flash) });
            }
            else if (rechargeId == 27 || rechargeId == 28)
            {
                ExtendCard(m_Role, rechargeId == 28);
            }
            else if (rechargeId == 8 || rechargeId == 9 && s.SupremeUntil != -1)
            {
                s.SupremeUntil = rechargeId == 8 ? -1 : Math.Max(Now(), s.SupremeUntil) + CardDays * DaySeconds;
            }
            else if (rechargeId == 29)
            {
                m_Role.Character.Hub.AdvVip = true;
            }
        }
    }
}
