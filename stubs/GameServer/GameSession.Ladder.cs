// Game server stand-in: the PvP ladders (the peak contest and the contest for all): season, teams by score,
// sign-up with a team name, and the ladder shop paid in the ladder's coins.
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// ACTIVITY requests of the ladders: "活动信息" of a ladder's activity (Id) shows it, "战队报名" signs the character's team
        /// up, "兑换商品" buys from its shop; other requests go on to the activities' handler.
        /// </summary>
        private bool OnLadder(byte[] data)
        {
            var msg = Proto_CS_Activity.Parser.ParseFrom(data);
            int activity = msg.Type == "活动信息" ? msg.Id : msg.ActivityId;
            Ladder ladder = m_World.Ladders.FirstOrDefault(l => l.ActivityId == activity);
            Character c = m_Role?.Character;
            if (ladder == null || c == null || (msg.Type != "活动信息" && msg.Type != "战队报名" && msg.Type != "兑换商品"))
            {
                return false;
            }
            string refusal = null;
            if (msg.Type == "战队报名")
            {
                string name = msg.TeamName?.Trim() ?? "";
                if (name.Length < ladder.NameMin || name.Length > ladder.NameMax)
                {
                    refusal = $"战队名字需{ladder.NameMin}到{ladder.NameMax}个字";
                }
                else if (ladder.Teams.Any(t => t.Leader == m_Role.Cdkey))
                {
                    refusal = "已经报名";
                }
                else if (ladder.Teams.Any(t => t.Name == name))
                {
                    refusal = "战队名字已被使用";
                }
                else
                {
                    ladder.Teams.Add(new LadderTeam { Name = name, Leader = m_Role.Cdkey, Score = ladder.StartScore });
                }
            }
            else if (msg.Type == "兑换商品")
            {
                LadderGoods goods = ladder.Shop.FirstOrDefault(g => g.Id == msg.Shopid);
                int num = System.Math.Max(1, msg.PVPShopNum);
                c.LadderBought.TryGetValue(msg.Shopid, out int bought);
                if (goods == null || bought + num > goods.Limit)
                {
                    refusal = "超过兑换上限";
                }
                else if (c.CountItem(ladder.CoinId) < goods.Price * num)
                {
                    refusal = "兑换所需的货币不足";
                }
                else
                {
                    SendItems(c.TakeItem(ladder.CoinId, goods.Price * num).Concat(c.AddItem(m_World, goods.ItemId, goods.Count * num)));
                    c.LadderBought[goods.Id] = bought + num;
                }
            }
            if (refusal != null)
            {
                Refuse(ladder.Type, refusal);
            }
            var reply = new Proto_SC_Activity
            {
                Type = msg.Type == "兑换商品" ? "兑换商品" : ladder.Type, ActivityId = ladder.ActivityId, SeaId = ladder.Season,
                SeaFirstName = ladder.Champion, RankList = new Proto_SC_Activity_RankList(), KUid = m_Role.Cdkey,
            };
            reply.RankList.List.AddRange(ladder.Teams.OrderByDescending(t => t.Score).Select(t => new Proto_RankInfo
            {
                Name = t.Name, Cdkey = t.Leader, Score = t.Score, Job = m_World.FindRole(t.Leader)?.Character?.Name ?? "",
            }));
            foreach (LadderGoods goods in ladder.Shop)
            {
                c.LadderBought.TryGetValue(goods.Id, out int n);
                reply.Shop[goods.Id] = n;
            }
            Send(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, reply);
            return true;
        }
    }
}
