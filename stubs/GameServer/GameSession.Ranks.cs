// Game server stand-in: the leaderboards, built from the world's characters, families and the pets put on the pet board.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// "排行列表" lists the boards; "排行信息" gives a board's entries, its reply typed by the board (the
        /// client shows each type in its own window); entries go best first. The pet board's steps (its types, a
        /// type's pets, a pet's owners, one pet, a pet put on the board) are answered by OnPetRank.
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
                        Kill = r.Character.Kills, Seal = r.Character.Seals, Moshi = r.Character.MagicStones, Job = "",
                        Family = m_World.FamilyOf(r.Character)?.Name ?? "",
                    }));
                }
                else if (board.Type == "家族排行")
                {
                    reply.List.AddRange(m_World.Families.OrderByDescending(f => f.Level).ThenByDescending(f => f.Active).Take(board.Size).Select(f => new Proto_RankInfo
                    {
                        Id = f.Id, Name = f.Name, Family = f.Name, Level = f.Level, Score = f.Active,
                        Cdkey = f.Members.FirstOrDefault(m => m.Identity == 4)?.Uid ?? "",
                    }));
                }
                else if (board.Type == "宠物排行类型列表")
                {
                    // the pet board's types: the rarities of the board's bonus table
                    reply.List.AddRange(m_World.ConfigRows("pet_tbpetattributebounsconfig").Select(r => new Proto_RankInfo { Id = (int)r["Id"], Name = (string)r["Detail"] }));
                }
            }
            else if (!OnPetRank(msg, reply))
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_RANKLIST_FUNC, reply);
        }

        /// <summary>
        /// The pet board: "宠物排行头像列表" the kinds of the rarity Id that have pets on the board; "宠物排行排名列表" the
        /// pets of the kind Id on the board, best first by level and exp, each by its owner's name; "宠物排行宠物信息"
        /// the pet at place Id of the kind Petid; "提交宠物" puts the character's pet in slot Index on the board and
        /// lists its kind (a pet already there, or no pet, is refused). False for a type it does not know.
        /// </summary>
        private bool OnPetRank(Proto_CS_GetRank msg, Proto_SC_RankList reply)
        {
            if (msg.Type == "宠物排行头像列表")
            {
                reply.Id = msg.Id;
                var kinds = RankedPets(null).Select(p => p.Pet.Id).Distinct().ToList();
                reply.List.AddRange(m_World.PetKinds.Where(k => (int)k["ETRARE"] == msg.Id && kinds.Contains((int)k["ETTEMPNO"])).Select(k => new Proto_RankInfo
                {
                    Id = (int)k["ETTEMPNO"], Name = (string)k["ETNAME"], GraNo = (int)k["ETIMGNUMBER"], Level = msg.Id,
                }));
                return true;
            }
            if (msg.Type == "宠物排行排名列表")
            {
                PetRanks(reply, msg.Id);
                return true;
            }
            if (msg.Type == "宠物排行宠物信息")
            {
                reply.Pet = RankedPets(msg.Petid).ElementAtOrDefault(msg.Id).Pet;
                return reply.Pet != null;
            }
            if (msg.Type != "提交宠物" || m_Role?.Character == null)
            {
                return false;
            }
            Character c = m_Role.Character;
            Proto_PetInfo pet = c.Pet(msg.Index);
            if (pet == null || c.RankedPets.Contains(msg.Index))
            {
                SendNotice(m_Role, pet == null ? "没有这只宠物" : "该宠物已在榜上");
                return false;
            }
            c.RankedPets.Add(msg.Index);
            reply.Type = "宠物排行排名列表";
            PetRanks(reply, pet.Id);
            return true;
        }

        /// <summary>The kind's places on the pet board: each its place, owner and the pet's level.</summary>
        private void PetRanks(Proto_SC_RankList reply, int kind)
        {
            reply.Id = kind;
            reply.List.AddRange(RankedPets(kind).Select((p, i) => new Proto_RankInfo
            {
                Id = i, Name = p.Owner.Character.Name, Cdkey = p.Owner.Cdkey, Level = p.Pet.Level,
            }));
        }

        /// <summary>The pets on the board (of the kind, or all), best first: those their owners carry still in the slots they put on it.</summary>
        private List<(Role Owner, Proto_PetInfo Pet)> RankedPets(int? kind)
        {
            return m_World.Accounts.SelectMany(a => a.Roles).Where(r => r.Character != null)
                .SelectMany(r => r.Character.RankedPets.Select(i => (Owner: r, Pet: r.Character.Pet(i))))
                .Where(p => p.Pet != null && (kind == null || p.Pet.Id == kind))
                .OrderByDescending(p => p.Pet.Level).ThenByDescending(p => p.Pet.Exp).ToList();
        }
    }
}
