// Game server stand-in: battles (encounters, command rounds computed from the fighters' values,
// results and rewards) and idle farming (encounter in place).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Seconds between the end of a battle and the next encounter of idle farming.</summary>
        private const int EncounterDelay = 3;

        partial void RegisterBattle()
        {
            m_Handlers.TryGetValue(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, out Action<byte[]> encounterSwitch);
            m_Handlers[LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC] = data => OnIdleFarming(data, encounterSwitch);
            m_Handlers[LSSPROTO.LSSPROTO_BATTLE_FUNC] = OnBattle;
            m_Handlers[LSSPROTO.LSSPROTO_BATTLE_CONFIG_FUNC] = OnBattleConfig;
            m_Handlers[LSSPROTO.LSSPROTO_RANKLIST_FUNC] = OnRankList;
            m_Handlers[LSSPROTO.LSSPROTO_WATCH_BATTLE_FUNC] = OnWatchBattle;
            m_Handlers[LSSPROTO.LSSPROTO_TRUST_FUNC] = OnTrust;
            m_Handlers[LSSPROTO.LSSPROTO_DUNGEON_ENTER_FUNC] = OnDungeonEnter;
            Chain(LSSPROTO.LSSPROTO_ACTIVITY_FUNC, OnLadder);
        }

        /// <summary>
        /// Idle farming (encounter in place): start (after the buffs that raise its efficiency) and stop also go to
        /// the encounter switch (status, push, reply), pause and go on set the status here; an encounter follows at once while it is on, and
        /// "奖励查看" lists what it has brought since it started.
        /// </summary>
        private void OnIdleFarming(byte[] data, Action<byte[]> encounterSwitch)
        {
            var msg = Proto_CS_AutoBattle.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            switch (msg.Type)
            {
                case "开始挂机":
                    c.OnHookStart = Now();
                    c.OnHookExp = 0;
                    c.OnHookGold = 0;
                    var buffs = new Proto_SC_PlayerBuff { Type = "玩家BUFF数据", KUid = m_Role.Cdkey };
                    buffs.Info.AddRange(c.IdleBuffs.Select(b => new Proto_BuffInfo { Id = b.Id, Icon = b.Icon, Str = b.Name, Value = b.Value, Time = b.Time }));
                    Send(LSSPROTO.LSSPROTO_PLAYERBUFF_FUNC, buffs);
                    encounterSwitch?.Invoke(data);
                    break;
                case "停止挂机":
                    c.OnHookStart = 0;
                    encounterSwitch?.Invoke(data);
                    break;
                case "暂停挂机":
                case "继续挂机":
                    c.EncounterStatus = msg.Type == "暂停挂机" ? 2 : 1;
                    PushPlayer(p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ENCOUNTERSTATUS; p.EncounterStatus = c.EncounterStatus; });
                    Send(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, new Proto_SC_AutoBattle { Type = msg.Type, StartTime = c.OnHookStart, KUid = m_Role.Cdkey });
                    break;
                case "奖励查看":
                    var reply = new Proto_SC_AutoBattle { Type = msg.Type, StartTime = c.OnHookStart, KUid = m_Role.Cdkey };
                    if (c.OnHookExp > 0)
                    {
                        reply.List.Add(new Proto_AutoBattle_Reward { Type = 1, Exp = c.OnHookExp });
                    }
                    if (c.OnHookGold > 0)
                    {
                        // The window reads exp (1) and items (2): the gold comes as a pile of the count.
                        reply.List.Add(new Proto_AutoBattle_Reward { Type = 2, Item = new Proto_Bank_UpdateItem { Pile = c.OnHookGold } });
                    }
                    Send(LSSPROTO.LSSPROTO_AUTOBATTLE_FUNC, reply);
                    return;
                default:
                    return;
            }
            if (c.EncounterStatus == 1 && m_World.FindBattle(m_Role.Cdkey) == null)
            {
                StartEncounter();
            }
        }

        /// <summary>
        /// The character meets the next group of monsters, or the named ones (a boss), with its team: in the team's order
        /// each member that stands on its map and fights no other battle, with its fighting pet, played by its session (a
        /// character controlled beside a main one fights when that one fights too).
        /// </summary>
        private void StartEncounter(List<string> group = null, bool boss = false)
        {
            var battle = new Battle { Index = m_World.NextBattleIndex(), MapId = m_Role.Character.MapId, MapName = m_World.Start.MapName, Boss = boss };
            var players = new List<GameSession>();
            List<string> team = m_World.TeamOf(m_Role.Cdkey) ?? new List<string> { m_Role.Cdkey };
            Func<Role, bool> stands = r => r.Character.MapId == Me.MapId && r.Character.Floor == Me.Floor && m_World.FindBattle(r.Cdkey) == null;
            foreach (string uid in team)
            {
                GameSession session = Session(uid);
                Role role = session?.RoleOf(uid);
                if (role == null || !team.Contains(session.m_Role.Cdkey) || !stands(role) || !stands(session.m_Role))
                {
                    continue;
                }
                int at = battle.Fighters.Count(f => !f.IsPet);
                battle.Fighters.Add(CharacterFighter(role, at, 0));
                Proto_PetInfo pet = role.Character.Pets.FirstOrDefault(p => p.DepartureBattleStatus == 2);
                if (pet != null)
                {
                    battle.Fighters.Add(PetFighter(role, pet, at + 5, 0));
                }
                if (!players.Contains(session))
                {
                    players.Add(session);
                }
            }
            int index = 10;
            foreach (Monster m in m_World.Encounter(group))
            {
                battle.Fighters.Add(MonsterFighter(m, index++));
            }
            StartBattle(battle, players.ToArray());
        }

        /// <summary>The fighter of a monster on the monsters' side.</summary>
        private static Fighter MonsterFighter(Monster m, int index)
        {
            return new Fighter
            {
                Index = index, Side = 1, Name = m.Name, AnimationId = m.AnimationId, Level = m.Level,
                Hp = m.Hp, MaxHp = m.Hp, Mp = m.Mp, MaxMp = m.Mp, Attack = m.Attack, Defense = m.Defense, Agility = m.Agility,
                Fire = m.Fire, Earth = m.Earth, Water = m.Water, Wind = m.Wind, Exp = m.Exp, Gold = m.Gold, Stones = m.Stones,
                Monster = m,
            };
        }

        /// <summary>
        /// A monster's summon tech: while none of the monster it calls stands on its side, it calls one onto the next
        /// place of the side (the action carries the newcomer); false when it has nothing to call.
        /// </summary>
        private static bool Summon(Battle battle, Fighter f, List<Proto_BattleAction> actions)
        {
            Monster called = f.Monster == null || f.Monster.Summon == "" ? null : battle.Players[0].m_World.Monsters.FirstOrDefault(m => m.Name == f.Monster.Summon);
            int index = battle.Fighters.Where(o => o.Side == f.Side).Max(o => o.Index) + 1;
            if (called == null || index >= 10 * (f.Side + 1) || battle.Fighters.Any(o => o.Side == f.Side && o.Alive && o.Name == called.Name))
            {
                return false;
            }
            Fighter newcomer = MonsterFighter(called, index);
            battle.Fighters.Add(newcomer);
            var action = new Proto_BattleAction { Attacker = f.Index, Defender = f.Index, Hp = f.Hp, Name = "召唤", TechId = f.Monster.SummonTech, Success = true };
            action.Summons.Add(new Proto_BattleChar
            {
                Index = newcomer.Index, Side = newcomer.Side, Name = newcomer.Name, Level = newcomer.Level, AnimationId = newcomer.AnimationId,
                Hp = newcomer.Hp, MaxHp = newcomer.MaxHp, Mp = newcomer.Mp, MaxMp = newcomer.MaxMp,
            });
            actions.Add(action);
            return true;
        }

        /// <summary>The fighter of a character: its bars, and attack, defence and agility as its attributes derive them.</summary>
        private static Fighter CharacterFighter(Role role, int index, int side)
        {
            Character c = role.Character;
            return new Fighter
            {
                Index = index, Side = side, Uid = role.Cdkey, Name = c.Name, AnimationId = (uint)c.Imgno, Level = c.Level,
                Hp = Math.Max(1, c.Hp), MaxHp = c.MaxHp, Mp = c.Mp, MaxMp = c.MaxMp,
                Attack = Derived(c, 0.1, 2, 0.2, 0.2, 0.1, 20), Defense = Derived(c, 0.1, 0.2, 2, 0.2, 0.1, 20), Agility = Derived(c, 0.1, 0.2, 0.2, 2, 0.1, 20),
                Fire = c.Fire, Earth = c.Earth, Water = c.Water, Wind = c.Wind, Character = c,
                Variant = c.VariantImgno > 0 ? 1 : 0, VariantImgno = c.VariantImgno,
            };
        }

        /// <summary>The fighter of a character's pet, standing behind it (battle index + 5).</summary>
        private static Fighter PetFighter(Role role, Proto_PetInfo pet, int index, int side)
        {
            return new Fighter
            {
                Index = index, Side = side, Uid = role.Cdkey, IsPet = true, PetIndex = pet.Index,
                Name = string.IsNullOrEmpty(pet.FreeName) ? pet.Name : pet.FreeName, AnimationId = (uint)pet.AnimationDataID, Level = pet.Level,
                Hp = Math.Max(1, pet.Hp), MaxHp = pet.MaxHp, Mp = pet.Mp, MaxMp = pet.MaxMp,
                Attack = pet.AttackPower, Defense = pet.DefencePower, Agility = pet.Agility,
                Fire = pet.Fire, Earth = pet.Earth, Water = pet.Water, Wind = pet.Wind, Character = role.Character,
            };
        }

        /// <summary>Starts a battle for its players' sessions: the start message, then the first round.</summary>
        private static void StartBattle(Battle battle, params GameSession[] players)
        {
            battle.Players.AddRange(players);
            battle.Players[0].m_World.Battles.Add(battle);
            foreach (GameSession session in players)
            {
                session.SendBattle(battle, "开始");
            }
            StartRound(battle);
        }

        /// <summary>A command round: the fighters with their remembered commands and the seconds left; missing commands count as none when they run out.</summary>
        private static void StartRound(Battle battle)
        {
            battle.Round++;
            foreach (Fighter f in battle.Fighters)
            {
                f.Commands.Clear();
                f.Guard = false;
            }
            Broadcast(battle, "回合");
            int round = battle.Round;
            World world = battle.Players[0].m_World;
            battle.RoundTimer?.Dispose();
            battle.RoundTimer = new Timer(_ =>
            {
                lock (world)
                {
                    // Sessions that have gone leave the battle; a battle without players ends.
                    battle.Players.RemoveAll(p => p.m_Role?.Online != true);
                    battle.Watchers.RemoveAll(p => p.m_Role?.Online != true);
                    if (battle.Players.Count == 0)
                    {
                        world.Battles.Remove(battle);
                    }
                    else if (battle.Round == round && world.Battles.Contains(battle))
                    {
                        try
                        {
                            PlayRound(battle);
                        }
                        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                        {
                        }
                    }
                }
            }, null, (battle.RoundTime + 2) * 1000, Timeout.Infinite);
        }

        /// <summary>
        /// "命令" gives the next command of the character the request names ("U" leaves the battles it watches, "V" transforms),
        /// "自动" gives both of each of the session's characters in the battle from their auto configs; the round plays once
        /// every character of the battle has given two.
        /// </summary>
        private void OnBattle(byte[] data)
        {
            var msg = Proto_CS_Battle.Parser.ParseFrom(data);
            if (m_Role?.Character == null)
            {
                return;
            }
            Role role = RoleOf(msg.KUid);
            Battle battle = role == null ? null : m_World.FindBattle(role.Cdkey);
            Fighter self = battle?.Fighters.First(f => f.Uid == role.Cdkey && !f.IsPet);
            switch (msg.Type)
            {
                case "命令" when msg.Cmd == "U":
                    LeaveWatch();
                    return;
                case "命令" when msg.Cmd == "V":
                    // Transforming takes no turn: it comes first when the round plays.
                    if (battle != null && self.Variant > 0)
                    {
                        self.VariantAsked = true;
                    }
                    return;
                case "命令":
                    if (battle == null || battle.Index != msg.BattleIndex || self.Commands.Count >= 2)
                    {
                        return;
                    }
                    self.Commands.Add(msg.Cmd);
                    break;
                case "自动":
                    if (battle == null)
                    {
                        return;
                    }
                    foreach (Fighter own in battle.Fighters.Where(f => !f.IsPet && Plays(f)))
                    {
                        while (own.Commands.Count < 2)
                        {
                            own.Commands.Add(AutoCommand(battle, own, own.Commands.Count));
                        }
                    }
                    break;
                default:
                    return;
            }
            if (battle.Fighters.Where(f => f.Alive && f.Uid != "" && !f.IsPet).All(f => f.Commands.Count >= 2))
            {
                PlayRound(battle);
            }
        }

        /// <summary>The command of auto slot of a character: its config (1 attack, 2 guard, 3 skill, 4 idle), attack by default.</summary>
        private static string AutoCommand(Battle battle, Fighter self, int slot)
        {
            int[] config = slot < self.Character.AutoConfig.Count ? self.Character.AutoConfig[slot] : new[] { 1, 0, 0 };
            Fighter target = FirstAlive(battle, 1 - self.Side);
            switch (config[0])
            {
                case 2:
                    return "G";
                case 3:
                    return $"S|{config[1]}|{config[2]}|{target.Index}";
                case 4:
                    return "N";
                default:
                    return "H|" + target.Index;
            }
        }

        /// <summary>Keeps the auto configs the client sets (of the character the request names; a pet's are kept by the pets' part).</summary>
        private void OnBattleConfig(byte[] data)
        {
            var msg = Proto_CS_BattleConfig.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            Character c = role?.Character;
            if (c == null || msg.Kind != 0)
            {
                return;
            }
            c.AutoConfig = msg.Config.Select(b => new[] { b.Type, b.Skillindex, b.Techindex }).ToList();
            var reply = new Proto_PlayerBattleConfig { Uid = role.Cdkey };
            reply.Config.AddRange(msg.Config);
            Send(LSSPROTO.LSSPROTO_BATTLE_CONFIG_FUNC, reply);
        }

        private static Fighter FirstAlive(Battle battle, int side)
        {
            return battle.Fighters.Where(f => f.Side == side && f.Alive).OrderBy(f => f.Index).FirstOrDefault();
        }

        /// <summary>
        /// Plays a round: guards first, then each fighter by agility (monsters attack the first fighter of
        /// the other side); the actions go out, then the next round or the end.
        /// </summary>
        private static void PlayRound(Battle battle)
        {
            battle.RoundTimer?.Dispose();
            battle.RoundTimer = null;
            var actions = new List<Proto_BattleAction>();
            foreach (Fighter f in battle.Fighters)
            {
                string first = Command(battle, f, 0);
                f.Guard = first == "G" || PetSkillKind(battle, f, first, out _) == "guard";
            }
            foreach (Fighter f in battle.Fighters.Where(f => f.VariantAsked && f.Alive))
            {
                f.VariantAsked = false;
                actions.Add(new Proto_BattleAction { Attacker = f.Index, Defender = f.Index, Hp = f.Hp, Name = f.Variant == 1 ? "变身" : "还原", Success = true });
                (f.AnimationId, f.VariantImgno) = (f.VariantImgno, f.AnimationId);
                f.Variant = 3 - f.Variant;
            }
            foreach (Fighter f in battle.Fighters.OrderByDescending(f => f.Agility).ThenBy(f => f.Index).ToList())
            {
                if (!f.Alive || Winner(battle) >= 0)
                {
                    continue;
                }
                if (f.Uid == "")
                {
                    if (!Summon(battle, f, actions))
                    {
                        Act(battle, f, "H|" + FirstAlive(battle, 1 - f.Side).Index, actions);
                    }
                    continue;
                }
                Act(battle, f, Command(battle, f, 0), actions);
                if (!f.IsPet && PetOf(battle, f) == null)
                {
                    Act(battle, f, Command(battle, f, 1), actions);
                }
            }
            foreach (Fighter f in battle.Fighters.Where(f => f.Uid != "" && !f.IsPet))
            {
                f.LastCommands = f.Commands.Concat(Enumerable.Repeat("N", 2)).Take(2).ToList();
            }
            var played = new Proto_SC_Battle();
            played.Actions.AddRange(actions);
            Broadcast(battle, "动作", played);
            int winner = Winner(battle);
            if (winner < 0)
            {
                // Players whose characters have all escaped leave the battle that their team fights on.
                List<GameSession> gone = battle.Players.Where(p => !battle.Fighters.Any(o => !o.Gone && p.Plays(o))).ToList();
                if (gone.Count < battle.Players.Count)
                {
                    gone.ForEach(p => p.SendBattle(battle, "结束"));
                    battle.Players.RemoveAll(gone.Contains);
                }
                StartRound(battle);
            }
            else
            {
                EndBattle(battle, winner);
            }
        }

        /// <summary>The command of a fighter for its part of the round: a character's own is its first, a pet's its owner's second.</summary>
        private static string Command(Battle battle, Fighter f, int slot)
        {
            Fighter owner = f.IsPet ? battle.Fighters.First(o => o.Uid == f.Uid && !o.IsPet) : f;
            int at = f.IsPet ? 1 : slot;
            return at < owner.Commands.Count ? owner.Commands[at] : "N";
        }

        private static Fighter PetOf(Battle battle, Fighter owner)
        {
            return battle.Fighters.FirstOrDefault(f => f.IsPet && f.Uid == owner.Uid && f.Alive);
        }

        /// <summary>The side left standing when the other has no fighter in the field, else -1.</summary>
        private static int Winner(Battle battle)
        {
            for (int side = 0; side < 2; side++)
            {
                if (!battle.Fighters.Any(f => f.Side == side && f.Alive))
                {
                    return 1 - side;
                }
            }
            return -1;
        }

        /// <summary>
        /// One command: H|target attacks (a monster with a tech strikes with it), G guards, E escapes (when as quick as the quickest of the other side),
        /// P changes row, S|skill|tech|target uses a tech of the character's skill (its MP; a tech that heals heals an
        /// own fighter, another strikes half as hard again), I|bag slot|target uses an item on an own fighter (its HP
        /// and MP columns), T|pet slot calls that pet out in place of the fighting one (-1 calls it back), W|skill|target
        /// is the pet's skill (a strike hits the target, a guard guards as G does, another takes the turn), N does nothing;
        /// an attack on a fallen or own fighter goes to the first of the other side.
        /// </summary>
        private static void Act(Battle battle, Fighter f, string command, List<Proto_BattleAction> actions)
        {
            string[] args = command.Split('|');
            var action = new Proto_BattleAction { Attacker = f.Index, Defender = f.Index, Hp = f.Hp };
            switch (args[0])
            {
                case "H":
                    Fighter target = Target(battle, f, args, 1);
                    if (target == null)
                    {
                        return;
                    }
                    action.Name = f.Monster?.TechId > 0 ? f.Monster.TechName : "攻击";
                    action.TechId = f.Monster?.TechId ?? 0;
                    action.Success = true;
                    Hit(battle, f, target, 2, action);
                    break;
                case "G":
                    action.Name = "防御";
                    action.Success = true;
                    break;
                case "E":
                    int quickest = battle.Fighters.Where(o => o.Side != f.Side && o.Alive).Max(o => o.Agility);
                    action.Name = "逃跑";
                    action.Success = f.Agility >= quickest;
                    if (action.Success)
                    {
                        // A player's characters (and their pets) leave together.
                        GameSession runner = OwnerOf(battle, f);
                        foreach (Fighter o in battle.Fighters.Where(o => o.Side == f.Side && (o.Uid == f.Uid || runner?.Plays(o) == true)))
                        {
                            o.Gone = true;
                        }
                    }
                    break;
                case "P":
                    f.Back = !f.Back;
                    action.Name = "换位";
                    action.Success = true;
                    break;
                case "S":
                    Tech tech = f.IsPet ? null : f.Character.Skills.FirstOrDefault(k => k.Index == Arg(args, 1))?.Techs.ElementAtOrDefault(Arg(args, 2));
                    if (tech == null)
                    {
                        return;
                    }
                    action.Name = tech.Name;
                    action.TechId = tech.TechId;
                    action.Success = f.Mp >= tech.Fp;
                    if (action.Success)
                    {
                        f.Mp -= tech.Fp;
                        if (tech.Heal > 0)
                        {
                            Heal(Friend(battle, f, args, 3), tech.Heal, 0, action);
                        }
                        else
                        {
                            Hit(battle, f, Target(battle, f, args, 3), 3, action);
                        }
                    }
                    break;
                case "I":
                    GameSession owner = OwnerOf(battle, f);
                    Item item = f.IsPet ? null : f.Character.ItemAt(Arg(args, 1));
                    ItemType type = item == null ? null : owner.TypeOf(item);
                    if (type == null || type.Ableusebattle == 0 || type.HpMax + type.FpMax <= 0)
                    {
                        return;
                    }
                    action.Name = type.Name;
                    action.Success = true;
                    Heal(Friend(battle, f, args, 2), type.HpMax, type.FpMax, action);
                    f.Character.TakeFrom(item, 1);
                    owner.SendSlots(owner.RoleOf(f.Uid), new[] { item.Index });
                    break;
                case "T":
                    if (f.IsPet || !SwapPet(battle, f, Arg(args, 1), action))
                    {
                        return;
                    }
                    break;
                case "W":
                    string kind = PetSkillKind(battle, f, command, out Proto_TechData petTech);
                    if (petTech == null)
                    {
                        return;
                    }
                    action.Name = petTech.Name;
                    action.TechId = petTech.TechId;
                    action.Success = true;
                    if (kind == "strike")
                    {
                        Hit(battle, f, Target(battle, f, args, 2), 2, action);
                    }
                    break;
                default:
                    return;
            }
            actions.Add(action);
        }

        /// <summary>The pet's skill that a W command names, and its kind by skill id (the world's PetSkillKinds: strike, guard; "" for another).</summary>
        private static string PetSkillKind(Battle battle, Fighter f, string command, out Proto_TechData tech)
        {
            string[] args = command.Split('|');
            tech = f.IsPet && args[0] == "W" ? f.Character.Pet(f.PetIndex)?.PetSkills.FirstOrDefault(k => k.Index == Arg(args, 1)) : null;
            return tech != null && battle.Players[0].m_World.PetSkillKinds.TryGetValue(tech.SkillId, out string kind) ? kind : "";
        }

        /// <summary>The number at args[at], or -1.</summary>
        private static int Arg(string[] args, int at)
        {
            return args.Length > at && int.TryParse(args[at], out int n) ? n : -1;
        }

        /// <summary>A strike on target: the damage (times factor halves) taken from its HP; a monster falling counts as the character's kill.</summary>
        private static void Hit(Battle battle, Fighter f, Fighter target, int factor, Proto_BattleAction action)
        {
            if (target == null)
            {
                return;
            }
            int damage = Damage(f, target) * factor / 2;
            target.Hp = Math.Max(0, target.Hp - damage);
            action.Defender = target.Index;
            action.Damage = damage;
            action.Hp = target.Hp;
            if (target.Hp == 0 && target.Uid == "" && f.Uid != "")
            {
                f.Character.Kills++;
            }
        }

        /// <summary>Restores HP and MP of an own fighter, up to its maximum.</summary>
        private static void Heal(Fighter target, int hp, int mp, Proto_BattleAction action)
        {
            int healed = Math.Min(hp, target.MaxHp - target.Hp);
            target.Hp += healed;
            target.Mp = Math.Min(target.MaxMp, target.Mp + mp);
            action.Defender = target.Index;
            action.Damage = -healed;
            action.Hp = target.Hp;
        }

        /// <summary>The own fighter named at args[at] when it stands, else the actor itself.</summary>
        private static Fighter Friend(Battle battle, Fighter f, string[] args, int at)
        {
            int index = Arg(args, at);
            return battle.Fighters.FirstOrDefault(o => o.Index == index && o.Alive && o.Side == f.Side) ?? f;
        }

        /// <summary>
        /// The character's fighting pet leaves the field (standing by again) and the pet of the slot comes out
        /// behind it (fighting); a pet that is not there or has no HP left cannot come out. The pets' states go to the client.
        /// </summary>
        private static bool SwapPet(Battle battle, Fighter f, int slot, Proto_BattleAction action)
        {
            GameSession owner = OwnerOf(battle, f);
            Role role = owner.RoleOf(f.Uid);
            Proto_PetInfo pet = slot < 0 ? null : f.Character.Pet(slot);
            Fighter fighting = battle.Fighters.FirstOrDefault(o => o.IsPet && o.Uid == f.Uid);
            if (slot >= 0 && (pet == null || pet.Hp <= 0 || fighting?.PetIndex == slot) || slot < 0 && fighting == null)
            {
                return false;
            }
            if (fighting != null)
            {
                battle.Fighters.Remove(fighting);
                f.Character.Pet(fighting.PetIndex).DepartureBattleStatus = 1;
                owner.SendPetSlot(role, fighting.PetIndex);
            }
            action.Name = pet == null ? "收回" : "召唤";
            action.Defender = f.Index + 5;
            action.Success = true;
            if (pet != null)
            {
                pet.DepartureBattleStatus = 2;
                owner.SendPetSlot(role, slot);
                battle.Fighters.Add(PetFighter(role, pet, f.Index + 5, f.Side));
                action.Hp = pet.Hp;
            }
            return true;
        }

        /// <summary>The session that plays the fighter's character: its main one or one controlled beside it.</summary>
        private static GameSession OwnerOf(Battle battle, Fighter f)
        {
            return battle.Players.FirstOrDefault(p => p.Plays(f));
        }

        /// <summary>Whether this session plays the fighter's character, its main one or one controlled beside it (a monster's Uid is "").</summary>
        private bool Plays(Fighter f)
        {
            return f.Uid != "" && RoleOf(f.Uid) != null;
        }

        /// <summary>The fighter named at args[at], or the first of the other side when it has fallen, left or is on the actor's side.</summary>
        private static Fighter Target(Battle battle, Fighter f, string[] args, int at)
        {
            Fighter target = null;
            if (args.Length > at && int.TryParse(args[at], out int index))
            {
                target = battle.Fighters.FirstOrDefault(o => o.Index == index && o.Alive && o.Side != f.Side);
            }
            return target ?? FirstAlive(battle, 1 - f.Side);
        }

        /// <summary>Attack less half the defence, halved by a guard and by each back row, at least 1.</summary>
        private static int Damage(Fighter attacker, Fighter defender)
        {
            int damage = attacker.Attack - defender.Defense / 2;
            if (defender.Guard)
            {
                damage /= 2;
            }
            if (attacker.Back)
            {
                damage /= 2;
            }
            if (defender.Back)
            {
                damage /= 2;
            }
            return Math.Max(1, damage);
        }

        /// <summary>
        /// The end: the characters that stayed on the winning side get the fallen monsters' exp, gold and magic stones (the
        /// level goes up while the exp reaches level² × 100), the others keep at least 1 HP; idle farming meets the next group.
        /// </summary>
        private static void EndBattle(Battle battle, int winner)
        {
            World world = battle.Players[0].m_World;
            world.Battles.Remove(battle);
            int exp = battle.Fighters.Where(f => f.Uid == "" && f.Hp == 0).Sum(f => f.Exp);
            int gold = battle.Fighters.Where(f => f.Uid == "" && f.Hp == 0).Sum(f => f.Gold);
            int stones = battle.Fighters.Where(f => f.Uid == "" && f.Hp == 0).Sum(f => f.Stones);
            foreach (GameSession session in battle.Players.Concat(battle.Watchers).ToList())
            {
                session.SendBattle(battle, "结束");
            }
            foreach (GameSession session in battle.Players)
            {
                Fighter self = battle.Fighters.First(f => f.Uid == session.m_Role.Cdkey && !f.IsPet);
                Character c = self.Character;
                c.Hp = Math.Max(1, self.Hp);
                c.Mp = self.Mp;
                if (self.Side == winner && self.Alive && battle.Mode == 1)
                {
                    c.MagicStones += stones;
                    session.GiveReward(exp, gold);
                }
                session.PushPlayer(p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP; p.Hp = c.Hp; },
                    p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP; p.Mp = c.Mp; });
                if (c.EncounterStatus == 1 && battle.Mode == 1)
                {
                    Task.Delay(EncounterDelay * 1000).ContinueWith(_ =>
                    {
                        lock (world)
                        {
                            if (c.EncounterStatus == 1 && session.m_Role?.Online == true && world.FindBattle(session.m_Role.Cdkey) == null)
                            {
                                try
                                {
                                    session.StartEncounter();
                                }
                                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                                {
                                }
                            }
                        }
                    });
                }
            }
        }

        /// <summary>Exp and gold of a won battle: the character's values pushed and the reward told in the system channel.</summary>
        private void GiveReward(int exp, int gold)
        {
            Character c = m_Role.Character;
            c.Exp += exp;
            c.Gold += gold;
            if (c.EncounterStatus != 0)
            {
                c.OnHookExp += exp;
                c.OnHookGold += gold;
            }
            while (c.Exp >= c.MaxExp)
            {
                c.Level++;
                c.MaxExp = (long)c.Level * c.Level * 100;
            }
            PushPlayer(p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EXP; p.Exp = c.Exp; },
                p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPEXP; p.MaxExp = c.MaxExp; },
                p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LEVEL; p.Level = c.Level; },
                p => { p.Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD; p.Gold = c.Gold; });
            SendNotice($"战斗胜利，获得经验{exp}，金币{gold}");
        }

        /// <summary>Sends UPDATE_PLAYER with one entry each.</summary>
        private void PushPlayer(params Action<Proto_SC_UpdatePlayer_Players>[] sets)
        {
            var update = new Proto_SC_UpdatePlayer { KUid = m_Role.Cdkey };
            foreach (var set in sets)
            {
                var entry = new Proto_SC_UpdatePlayer_Players();
                set(entry);
                update.Players.Add(entry);
            }
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, update);
        }

        /// <summary>A battle message of type to each player and watcher of the battle.</summary>
        private static void Broadcast(Battle battle, string type, Proto_SC_Battle msg = null)
        {
            foreach (GameSession session in battle.Players.Concat(battle.Watchers).ToList())
            {
                session.SendBattle(battle, type, msg);
            }
        }

        /// <summary>
        /// A battle message as this session sees it: its side, watching mode for a watcher, and the fighters
        /// with their remembered commands; a fighter gets the battle menu's states after the start.
        /// </summary>
        private void SendBattle(Battle battle, string type, Proto_SC_Battle msg = null)
        {
            msg = msg?.Clone() ?? new Proto_SC_Battle();
            Fighter self = battle.Fighters.FirstOrDefault(f => f.Uid == m_Role.Cdkey && !f.IsPet);
            msg.Type = type;
            msg.BattleIndex = battle.Index;
            msg.Mode = self == null ? 3 : battle.Mode;
            msg.Side = self?.Side ?? 0;
            msg.Speed = 100;
            msg.Round = battle.Round;
            msg.Time = battle.RoundTime;
            msg.Boss = battle.Boss;
            msg.KUid = m_Role.Cdkey;
            foreach (Fighter f in battle.Fighters.Where(f => !f.Gone))
            {
                var c = new Proto_BattleChar
                {
                    Index = f.Index, Uid = f.Uid, IsPet = f.IsPet, Side = f.Side, Level = f.Level, Name = f.Name,
                    Hp = f.Hp, MaxHp = f.MaxHp, Mp = f.Mp, MaxMp = f.MaxMp, AnimationId = f.AnimationId,
                    Fire = f.Fire, Earth = f.Earth, Water = f.Water, Wind = f.Wind, Variant = f.Variant,
                };
                Fighter owner = f.IsPet ? battle.Fighters.FirstOrDefault(o => o.Uid == f.Uid && !o.IsPet) : f;
                foreach (string command in f.IsPet ? owner?.LastCommands.Skip(1) ?? Enumerable.Empty<string>() : f.LastCommands)
                {
                    c.Battleconfig.Add(ConfigOf(command));
                }
                msg.Chars.Add(c);
            }
            Send(LSSPROTO.LSSPROTO_BATTLE_FUNC, msg);
            if (type == "开始" && self != null)
            {
                SendBattleMenuStates();
            }
        }

        /// <summary>
        /// The events' states sent after login (the easter egg, the layer box, the ruins' time) once more as a battle
        /// starts: the battle menu of the new battle panel shows their entries by these pushes only.
        /// </summary>
        private void SendBattleMenuStates()
        {
            SendExchangeStates();
            if (m_World.LayerBoxEnd > Now())
            {
                SendLayerBox(m_Role, "玩家上线", null);
            }
            SendEventStates();
        }

        /// <summary>A remembered command as the client reads it: 1 attack, 2 guard, 3 skill (S|skill|tech|target, a pet's W|skill|target), 4 none (a pet's W|-1 too).</summary>
        private static Proto_BattleConfig ConfigOf(string command)
        {
            string[] args = command.Split('|');
            switch (args[0])
            {
                case "H":
                    return new Proto_BattleConfig { Type = 1 };
                case "G":
                    return new Proto_BattleConfig { Type = 2 };
                case "S":
                    return new Proto_BattleConfig { Type = 3, Skillindex = Arg(args, 1), Techindex = Arg(args, 2) };
                case "W" when Arg(args, 1) >= 0:
                    return new Proto_BattleConfig { Type = 3, Techindex = Arg(args, 1) };
                default:
                    return new Proto_BattleConfig { Type = 4 };
            }
        }
    }
}
