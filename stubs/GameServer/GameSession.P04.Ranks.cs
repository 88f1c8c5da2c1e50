// Game server stand-in, part P04: the leaderboards, built from the world's characters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// "排行列表" lists the boards; "排行信息" gives a board's entries, its reply typed by the board (the
        /// client shows each type in its own window); entries go best first.
        /// </summary>
        private void OnRankList(byte[] data)
        {
            var msg = Proto_CS_GetRank.Parser.ParseFrom(data);
            var reply = new Proto_SC_RankList { Type = msg.Type, RankId = msg.RankId, UpdateTime = Now() };
            if (msg.Type == "排行列表")
            {
                reply.Namelist.AddRange(m_World.RankBoards.Select(b => new Proto_RankName { Name = b.Name, RankId = b.RankId }));
            }
            else if (msg.Type == "排行信息")
            {
                RankBoard board = m_World.RankBoards.FirstOrDefault(b => b.RankId == msg.RankId);
                if (board == null)
                {
                    return;
                }
                reply.Type = board.Type;
                var roles = m_World.Accounts.SelectMany(a => a.Roles).Where(r => r.Character != null);
                Func<Character, long> score = board.Type switch
                {
                    "等级排行" => c => (long)c.Level << 32 | (uint)c.Exp,
                    "声望排行" => c => c.Fame,
                    "杀敌排行" => c => c.Kills,
                    "封印数排行" => c => c.Seals,
                    "魔石排行" => c => c.MagicStones,
                    _ => null,
                };
                if (score != null)
                {
                    reply.List.AddRange(roles.OrderByDescending(r => score(r.Character)).Take(board.Size).Select(r => new Proto_RankInfo
                    {
                        Cdkey = r.Cdkey, Name = r.Character.Name, Level = r.Character.Level, Fame = r.Character.Fame,
                        Kill = r.Character.Kills, Seal = r.Character.Seals, Moshi = r.Character.MagicStones, Job = "", Family = "",
                    }));
                }
            }
            else
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_RANKLIST_FUNC, reply);
        }
    }
}
