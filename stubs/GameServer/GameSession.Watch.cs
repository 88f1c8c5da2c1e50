// Game server stand-in: watching other players' battles and their barrage comments.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// "地图信息" lists the maps (the start map and those with battles), "观战信息" the battles of players on
        /// a map, "观战" joins one as a watcher (its start and the running round follow), "弹幕" sends a comment
        /// to everyone watching the battle this character watches or fights.
        /// </summary>
        private void OnWatchBattle(byte[] data)
        {
            var msg = Proto_CS_WatchBattle.Parser.ParseFrom(data);
            if (m_Role?.Character == null)
            {
                return;
            }
            var reply = new Proto_SC_WatchBattle { Type = msg.Type };
            switch (msg.Type)
            {
                case "地图信息":
                    reply.Maps.Add(new Proto_MapListData { Index = m_World.Start.MapId, Name = MapName(m_World.Start.MapName) });
                    foreach (Battle b in m_World.Battles.Where(b => b.MapId != m_World.Start.MapId).GroupBy(b => b.MapId).Select(g => g.First()))
                    {
                        reply.Maps.Add(new Proto_MapListData { Index = b.MapId, Name = MapName(b.MapName) });
                    }
                    break;
                case "观战信息":
                    foreach (Battle b in m_World.Battles.Where(b => b.MapId == msg.MapIndex && b.Players.Count > 0))
                    {
                        var watch = new Proto_PlayerWatchData { Index = b.Index };
                        watch.Team1.AddRange(b.Fighters.Where(f => f.Side == 0 && f.Character != null && !f.IsPet).Select(f => new Proto_PlayerInfo
                        {
                            Uid = f.Uid, Name = f.Name, Level = f.Level, Grano = (int)f.AnimationId, Online = 1,
                        }));
                        reply.Watchs.Add(watch);
                    }
                    break;
                case "观战":
                    Battle battle = m_World.Battles.FirstOrDefault(b => b.Index == msg.Index);
                    if (battle == null || battle.Players.Contains(this))
                    {
                        return;
                    }
                    battle.Watchers.Add(this);
                    SendBattle(battle, "开始");
                    SendBattle(battle, "回合");
                    return;
                case "弹幕":
                    Battle watched = m_World.Battles.FirstOrDefault(b => b.Watchers.Contains(this) || b.Players.Contains(this));
                    if (watched == null || string.IsNullOrWhiteSpace(msg.Msg))
                    {
                        return;
                    }
                    reply.Msg = msg.Msg;
                    foreach (GameSession session in watched.Watchers.ToList())
                    {
                        session.Send(LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC, reply);
                    }
                    return;
                default:
                    return;
            }
            Send(LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC, reply);
        }

        /// <summary>A map's name as the client shows it (the name pushed to the client carries "|" and its number).</summary>
        private static string MapName(string name)
        {
            int bar = name.IndexOf('|');
            return bar < 0 ? name : name.Substring(0, bar);
        }

        /// <summary>A watcher leaves the battles it watches.</summary>
        private void LeaveWatch()
        {
            foreach (Battle b in m_World.Battles)
            {
                b.Watchers.Remove(this);
            }
        }
    }
}
