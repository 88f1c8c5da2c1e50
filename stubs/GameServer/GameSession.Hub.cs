// Game server stand-in: the activity panel's own tabs: the daily, weekly and new-year sign-ins, the
// online-time and level-up rewards, the CD keys and the share promotion. The tabs are rows of the world's promotions
// (their Kind is the page's Type); the list of tabs is answered by the promotions' handler.
using System;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>The pages that this file answers (a promotion's Kind).</summary>
        private static readonly string[] HubKinds = { "每日签到", "每周签到", "新春签到", "累计在线奖励", "练级达人奖励", "CDKey兑换", "分享活动" };

        partial void RegisterHub()
        {
            Chain(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, OnActivityHub);
            m_OnCharLogin.Add(() => m_Role.Character.Hub.OnlineSince = Now());
        }

        /// <summary>
        /// ACTIVITY requests of the hub's own tabs: "活动信息" shows a tab's page; "每日签到" signs today in (the weekly one:
        /// the day Id, 1 Monday .. 7 Sunday), "每日补签" an earlier day of the week for magic crystal, "新春签到" the
        /// new-year calendar's day, "累计在线奖励领取" and "练级达人奖励领取" claim the row Id, "CDKey兑换" redeems the
        /// Code. Each is answered with the page again; a refusal comes as a message box (one button). Other requests go on.
        /// </summary>
        private bool OnActivityHub(byte[] data)
        {
            var msg = Proto_CS_Activity.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Promotion promo = m_World.Promotions.Find(p => p.Id == (msg.Type == "活动信息" ? msg.Id : msg.ActivityId));
            if (role?.Character == null || promo == null || !HubKinds.Contains(promo.Kind))
            {
                return false;
            }
            Character c = role.Character;
            HubState s = c.Hub;
            HubRewards hub = m_World.Hub;
            int today = Today();
            string refusal = null;
            switch (msg.Type)
            {
                case "活动信息":
                    break;
                case "每日签到" when promo.Kind == "每周签到":
                case "每日补签" when promo.Kind == "每周签到":
                    StartWeek(s, today);
                    int day = msg.Id, weekday = today - s.WeekMonday + 1;
                    bool makeUp = msg.Type == "每日补签";
                    if (day < 1 || day > 7 || (makeUp ? day >= weekday : day != weekday))
                    {
                        refusal = makeUp ? "只能补签本周之前的日子" : "不是今天的签到";
                    }
                    else if (s.Week[day - 1])
                    {
                        refusal = "已经签到";
                    }
                    else if (!makeUp || Pay(role, PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL_ALL, hub.MakeUpCost))
                    {
                        s.Week[day - 1] = true;
                        GiveHubReward(role, hub.Weekly[day - 1]);
                        if (s.AdvVip)
                        {
                            s.WeekAdvanced[day - 1] = true;
                            GiveHubReward(role, hub.WeeklyAdvanced[day - 1]);
                        }
                    }
                    break;
                case "每日签到" when promo.Kind == "每日签到":
                case "新春签到" when promo.Kind == "新春签到":
                    bool newYear = promo.Kind == "新春签到";
                    if ((newYear ? s.NewYearLast : s.DailyLast) == today)
                    {
                        refusal = "今天已经签到";
                        break;
                    }
                    int signed = (newYear ? s.NewYearDays : s.DailyDays) % 14 + 1;
                    GiveHubReward(role, (newYear ? hub.NewYear : hub.Daily)[signed - 1]);
                    if (newYear)
                    {
                        (s.NewYearDays, s.NewYearLast) = (signed, today);
                    }
                    else
                    {
                        (s.DailyDays, s.DailyLast) = (signed, today);
                    }
                    break;
                case "累计在线奖励领取" when promo.Kind == "累计在线奖励":
                case "练级达人奖励领取" when promo.Kind == "练级达人奖励":
                    bool online = promo.Kind == "累计在线奖励";
                    HubReward row = (online ? hub.Online : hub.Levels).Find(r => r.Id == msg.Id);
                    if (row == null || (online ? s.OnlineClaimed : s.LevelsClaimed).Contains(row.Id))
                    {
                        refusal = "奖励已领取";
                    }
                    else if (online ? OnlineSeconds(s) < row.Minutes * 60 : c.Level < row.Level)
                    {
                        refusal = "尚未达成";
                    }
                    else
                    {
                        (online ? s.OnlineClaimed : s.LevelsClaimed).Add(row.Id);
                        GiveHubReward(role, row);
                    }
                    break;
                case "CDKey兑换" when promo.Kind == "CDKey兑换":
                    CdKey key = hub.CdKeys.Find(k => k.Code == msg.Code.Trim());
                    refusal = key == null ? "兑换码不存在" : s.KeysUsed.Contains(key.Code) ? "兑换码已使用" : null;
                    if (key != null && refusal == null)
                    {
                        s.KeysUsed.Add(key.Code);
                        Give(role, key.Awards.Select(a => (a.Type, a.Id, a.Count)));
                        AskMessageBox(new Proto_SC_MessageBox { Type = promo.Kind, Btntype = 1, Title = promo.Name, Msg = "兑换成功" }, (o, i) => { });
                    }
                    break;
                default:
                    return false;
            }
            if (refusal != null)
            {
                AskMessageBox(new Proto_SC_MessageBox { Type = promo.Kind, Btntype = 1, Title = promo.Name, Msg = refusal }, (o, i) => { });
            }
            Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, HubPage(role, promo));
            return true;
        }

        /// <summary>A hub tab's page: its Type (the promotion's Kind) names the tab that the activity panel shows.</summary>
        private Proto_SC_Activity HubPage(Role role, Promotion promo)
        {
            Character c = role.Character;
            HubState s = c.Hub;
            HubRewards hub = m_World.Hub;
            var page = new Proto_SC_Activity { Type = promo.Kind, ActivityId = promo.Id, KUid = role.Cdkey };
            switch (promo.Kind)
            {
                case "每日签到":
                case "新春签到":
                    bool newYear = promo.Kind == "新春签到";
                    int days = newYear ? s.NewYearDays : s.DailyDays;
                    if (days == 14 && (newYear ? s.NewYearLast : s.DailyLast) != Today())
                    {
                        days = 0;                                   // a new round of the calendar begins today
                    }
                    page.Time = (OnlineSeconds(s) / 60).ToString();
                    page.Item.Add((newYear ? hub.NewYear : hub.Daily).Select(RewardItem));
                    page.Month.Add(Enumerable.Range(0, 14).Select(i => i < days));
                    break;
                case "每周签到":
                    StartWeek(s, Today());
                    page.AdvVip = s.AdvVip;
                    page.WekItem.Add(hub.Weekly.Select(r => new Proto_AwardData { Tp = 1, Id = r.ItemId, Count = r.Count, Item = RewardItem(r) }));
                    page.VipItem.Add(hub.WeeklyAdvanced.Select(r => new Proto_AwardData { Tp = 1, Id = r.ItemId, Count = r.Count, Item = RewardItem(r) }));
                    page.Month.Add(s.Week);
                    page.AdvMonth.Add(s.WeekAdvanced);
                    break;
                case "累计在线奖励":
                case "练级达人奖励":
                    bool online = promo.Kind == "累计在线奖励";
                    int seconds = OnlineSeconds(s);
                    page.Time = seconds.ToString();
                    page.ListInfo.Add((online ? hub.Online : hub.Levels).Select(r => new Proto_ActivityData
                    {
                        Id = r.Id, Item = RewardItem(r),
                        Memo = online ? $"累计在线{r.Minutes}分钟" : $"等级达到{r.Level}级",
                        Status = (online ? s.OnlineClaimed : s.LevelsClaimed).Contains(r.Id) ? 2
                            : (online ? seconds >= r.Minutes * 60 : c.Level >= r.Level) ? 1 : 0,
                    }));
                    break;
                case "分享活动":
                    page.ShareInfo = new Proto_Share { ScoreShare = s.ScoreShare, MoneyShare = s.MoneyShare, ScoreShareCheck = s.ScoreShareCheck };
                    break;
            }
            return page;
        }

        /// <summary>A reward's item as a page shows it (not worn, Pile the count).</summary>
        private Proto_ItemData RewardItem(HubReward r)
        {
            Proto_ItemData item = new Item { Id = r.ItemId, Pile = r.Count, Index = -1 }.ToProto(m_World);
            item.Flg &= ~PROTO_ITEM_FLAG.PROTO_ITEM_FLAG_IS_EQUIP;
            return item;
        }

        private void GiveHubReward(Role role, HubReward r)
        {
            Give(role, new[] { (1, r.ItemId, r.Count) });
        }

        /// <summary>Today as a day number of the local calendar (the client counts its days and weekdays locally too).</summary>
        private static int Today()
        {
            return (int)(DateTime.Now.Date - DateTime.UnixEpoch).TotalDays;
        }

        /// <summary>A new week (from its Monday) clears the weekly sign-in's days.</summary>
        private static void StartWeek(HubState s, int today)
        {
            int monday = today - ((int)DateTime.Now.DayOfWeek + 6) % 7;
            if (s.WeekMonday != monday)
            {
                s.WeekMonday = monday;
                s.Week = new bool[7];
                s.WeekAdvanced = new bool[7];
            }
        }

        /// <summary>Seconds online today: what was counted, plus the time since it was last counted (from midnight on a new day).</summary>
        private static int OnlineSeconds(HubState s)
        {
            int now = Now(), midnight = (int)new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
            if (s.OnlineDay != Today())
            {
                (s.OnlineDay, s.OnlineSeconds) = (Today(), 0);
            }
            s.OnlineSeconds += now - Math.Max(midnight, s.OnlineSince == 0 ? now : s.OnlineSince);
            s.OnlineSince = now;
            return s.OnlineSeconds;
        }
    }
}
