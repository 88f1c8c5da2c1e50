// Game server stand-in: the map handlers — entering a map and warping (the map's cells, its objects, the quest
// events), walking seen by the others on the map, NPC talk (look, windows, typed words, the healer), picking up
// from the ground, sprinting, digging for treasure and resetting a quest.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Side of the square regions MAP_CHECK offers (a region's MAP reply fits one frame).</summary>
        private const int RegionSize = 50;

        /// <summary>Run speed (WALKSPEED over 100 runs), set by the chat bar's sprint switch.</summary>
        private const int RunSpeed = 150;

        /// <summary>
        /// The NPC functions of other parts by Npc.Fun (the shop, the teacher): called on LOOK in place of the
        /// NPC's first window. NpcReplies gets the WINDOWS replies to the windows such a function sent.
        /// </summary>
        public readonly Dictionary<string, Action<Npc>> NpcFuns = new Dictionary<string, Action<Npc>>();
        public readonly Dictionary<string, Action<Npc, Proto_CS_Windows>> NpcReplies = new Dictionary<string, Action<Npc, Proto_CS_Windows>>();

        /// <summary>The account's role this session plays, and its index on the map.</summary>
        public Role Role => m_Role;
        public int ObjIndex => m_ObjIndex;

        partial void RegisterMaps()
        {
            m_Handlers[LSSPROTO.LSSPROTO_MAP_FUNC] = OnMapRegion;
            m_Handlers[LSSPROTO.LSSPROTO_MAP_EVENT_FUNC] = OnMapEvent;
            m_Handlers[LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC] = OnUpdateObj;
            m_Handlers[LSSPROTO.LSSPROTO_LOOK_FUNC] = OnLook;
            m_Handlers[LSSPROTO.LSSPROTO_WINDOWS_FUNC] = OnWindows;
            m_Handlers[LSSPROTO.LSSPROTO_PICKUP_ITEM_FUNC] = OnPickup;
            m_Handlers[LSSPROTO.LSSPROTO_RESET_TASK_FUNC] = OnResetTask;
            m_Handlers[LSSPROTO.LSSPROTO_SHOVEL_TREASURE] = OnDig;
            Action<byte[]> walk = m_Handlers[LSSPROTO.LSSPROTO_WALK_FUNC];
            m_Handlers[LSSPROTO.LSSPROTO_WALK_FUNC] = data =>
            {
                int fromX = Me?.X ?? 0, fromY = Me?.Y ?? 0;
                walk(data);
                OnWalkSeen(Proto_CS_Walk.Parser.ParseFrom(data), fromX, fromY);
            };
            m_Handlers.TryGetValue(LSSPROTO.LSSPROTO_TALK_FUNC, out Action<byte[]> talk);
            m_Handlers[LSSPROTO.LSSPROTO_TALK_FUNC] = data =>
            {
                var msg = Proto_CS_Talk.Parser.ParseFrom(data);
                if (msg.Type == "NPC")
                {
                    OnNpcTalk(msg);
                }
                else if (msg.Type == "疾跑")
                {
                    OnSprint(msg.Msg == "1");
                }
                else
                {
                    talk?.Invoke(data);
                }
            };
        }

        private Character Me => m_Role?.Character;

        private GameMap MyMap => Me == null ? null : m_World.MapAt(Me.MapId, Me.Floor);

        /// <summary>
        /// Puts the character on its map: DUNGEON (the client loads the map), its name, the checksums of its regions
        /// (the client asks for those it lacks), everything standing on it, and the character to the others there.
        /// </summary>
        private void EnterMap()
        {
            Character c = Me;
            GameMap map = MyMap;
            StartPoint start = m_World.Start;
            Send(LSSPROTO.LSSPROTO_DUNGEON_FUNC, new Proto_SC_Dungeon
            {
                KUid = m_Role.Cdkey, Mapid = c.MapId, Floor = c.Floor, X = c.X, Y = c.Y,
                Maxx = map?.Width ?? start.MaxX, Maxy = map?.Height ?? start.MaxY, Bgm = map?.Bgm ?? start.Bgm,
            });
            Send(LSSPROTO.LSSPROTO_MAP_NAME_FUNC, new Proto_SC_MapName { Mapname = map?.Name ?? start.MapName });
            if (!m_World.MapSessions.Contains(this))
            {
                m_World.MapSessions.Add(this);
            }
            if (map == null)
            {
                return;
            }
            for (int x = 0; x < map.Width; x += RegionSize)
            {
                for (int y = 0; y < map.Height; y += RegionSize)
                {
                    int x2 = Math.Min(map.Width, x + RegionSize), y2 = Math.Min(map.Height, y + RegionSize);
                    Send(LSSPROTO.LSSPROTO_MAP_CHECK_FUNC, new Proto_SC_MapCheck
                    {
                        Id = map.MapId, Floor = map.Floor, X1 = x, Y1 = y, X2 = x2, Y2 = y2,
                        Eventsum = map.Warps.Where(w => w.X >= x && w.X < x2 && w.Y >= y && w.Y < y2).Sum(w => w.Event),
                    });
                }
            }
            var objs = new Proto_SC_UpdateObj { KUid = m_Role.Cdkey };
            objs.Objs.Add(Others().Select(s => s.CharObj()));
            objs.Objs.Add(CharObj());
            objs.Objs.Add(MultiObjs());
            objs.Objs.Add(map.Npcs.Select(NpcObj));
            objs.Objs.Add(map.Ground.Select(GroundObj));
            Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, objs);
            SendCharObj(false);
            SendMissions();
        }

        /// <summary>Off the map: the others there stop seeing the character.</summary>
        private void LeaveMap()
        {
            if (m_World.MapSessions.Remove(this))
            {
                ToOthers(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC, s => new Proto_SC_ClearObj { Indexs = { m_ObjIndex } });
            }
        }

        /// <summary>The other online sessions whose characters stand on this character's floor.</summary>
        private IEnumerable<GameSession> Others()
        {
            m_World.MapSessions.RemoveAll(s => s.m_Role == null || !s.m_Role.Online || s.Me == null);
            return m_World.MapSessions.Where(s => s != this && s.Me.MapId == Me.MapId && s.Me.Floor == Me.Floor).ToList();
        }

        private void ToOthers(LSSPROTO id, Func<GameSession, IMessage> msg)
        {
            foreach (GameSession other in Others())
            {
                other.Send(id, msg(other));
            }
        }

        private Proto_ObjData CharObj()
        {
            return CharObj(m_Role, m_ObjIndex);
        }

        /// <summary>A character as an object on its floor: the session's own, or another own character beside it.</summary>
        private Proto_ObjData CharObj(Role role, int index)
        {
            Character c = role.Character;
            return new Proto_ObjData
            {
                Type = PROTO_CHAR_OBJTYPE.PROTO_CHAR_OBJTYPE_CHAR,
                Char = new Proto_Obj_Char
                {
                    Type = 1, Index = index, Id = role.Cdkey, Name = c.Name, Grano = c.Imgno, Level = c.Level,
                    X = c.X, Y = c.Y, Npcindex = -1, Accsoryno = WornImage(c, "头饰"), Rideskin = Worn(c, "骑宠皮肤"), Rolehalo = WornImage(c, "光环"),
                },
            };
        }

        /// <summary>The character's object to the others on its map, and to itself when toMe (what it wears has changed).</summary>
        private void SendCharObj(bool toMe)
        {
            if (!m_World.MapSessions.Contains(this))
            {
                return;
            }
            if (toMe)
            {
                Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, new Proto_SC_UpdateObj { KUid = m_Role.Cdkey, Objs = { CharObj() } });
            }
            ToOthers(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, s => new Proto_SC_UpdateObj { KUid = s.m_Role.Cdkey, Objs = { CharObj() } });
        }

        private static Proto_ObjData NpcObj(Npc npc)
        {
            return new Proto_ObjData
            {
                Type = PROTO_CHAR_OBJTYPE.PROTO_CHAR_OBJTYPE_CHAR,
                Char = new Proto_Obj_Char
                {
                    Type = npc.Type, Index = npc.ObjIndex, Id = "npc" + npc.NpcIndex, Name = npc.Name, Grano = npc.Image,
                    X = npc.X, Y = npc.Y, Dir = npc.Dir, Chat = npc.Chat, Npcindex = npc.NpcIndex, Level = 1,
                },
            };
        }

        private static Proto_ObjData GroundObj(GroundObject g)
        {
            var obj = new Proto_ObjData { Type = (PROTO_CHAR_OBJTYPE)g.Type };
            switch (g.Type)
            {
                case 1:
                    obj.Char = new Proto_Obj_Char
                    {
                        Type = 3, Index = g.ObjIndex, Id = "pet" + g.ObjIndex, Name = g.Pet.Name, Grano = g.Pet.AnimationDataID, Headgrano = g.Pet.Headid,
                        Level = g.Pet.Level, X = g.X, Y = g.Y, Npcindex = -1,
                    };
                    break;
                case 3:
                    obj.Gold = new Proto_ObjData_Gold { Index = g.ObjIndex, X = g.X, Y = g.Y, Money = g.Gold };
                    break;
                default:
                    obj.Item = new Proto_ObjData_Item { Index = g.ObjIndex, X = g.X, Y = g.Y, Grano = g.Image, Name = g.Name, Pile = g.Pile };
                    break;
            }
            return obj;
        }

        /// <summary>The cells of a region: the warps' events (tiles and objects are all plain ground).</summary>
        private void OnMapRegion(byte[] data)
        {
            var msg = Proto_CS_MapInfo.Parser.ParseFrom(data);
            GameMap map = m_World.MapAt(msg.Id, msg.Floor);
            if (map == null || msg.X1 < 0 || msg.Y1 < 0 || msg.X2 > map.Width || msg.Y2 > map.Height || msg.X2 <= msg.X1 || msg.Y2 <= msg.Y1)
            {
                return;
            }
            var cells = new Proto_MapData();
            for (int y = msg.Y1; y < msg.Y2; y++)
            {
                for (int x = msg.X1; x < msg.X2; x++)
                {
                    cells.Events.Add(map.EventAt(x, y));
                    cells.Titles.Add(0);
                    cells.Objs.Add(0);
                }
            }
            Send(LSSPROTO.LSSPROTO_MAP_FUNC, new Proto_SC_MapInfo { Id = msg.Id, Floor = msg.Floor, X1 = msg.X1, Y1 = msg.Y1, X2 = msg.X2, Y2 = msg.Y2, Map = cells });
        }

        /// <summary>Stepping on a warp's cell takes the character to the warp's target; any other event is refused (result 0).</summary>
        private void OnMapEvent(byte[] data)
        {
            var msg = Proto_CS_MapEvent.Parser.ParseFrom(data);
            Warp warp = MyMap?.Warps.FirstOrDefault(w => w.X == msg.X && w.Y == msg.Y && w.Event == msg.Seqno);
            if (warp == null || m_World.MapAt(warp.ToMapId, warp.ToFloor) == null)
            {
                Send(LSSPROTO.LSSPROTO_MAP_EVENT_FUNC, new Proto_SC_MapEvent { Seqno = msg.Seqno, Result = 0 });
                return;
            }
            MoveTo(warp.ToMapId, warp.ToFloor, warp.ToX, warp.ToY);
        }

        /// <summary>Takes the character off its map to the cell, on the map there.</summary>
        private void MoveTo(int mapId, int floor, int x, int y)
        {
            LeaveMap();
            Me.MapId = mapId;
            Me.Floor = floor;
            Me.X = x;
            Me.Y = y;
            EnterMap();
        }

        /// <summary>
        /// The others on the map see the character walk (act 1) or run (act 33) from its cell to its new one. A leader's
        /// members on the map step with it, each onto the cell the one before it left, and each is told its new cell.
        /// </summary>
        private void OnWalkSeen(Proto_CS_Walk msg, int fromX, int fromY)
        {
            if (Me == null || !m_World.MapSessions.Contains(this))
            {
                return;
            }
            int act = Me.WalkSpeed > 100 ? 33 : 1;
            ToOthers(LSSPROTO.LSSPROTO_OBJ_ADDITIONAL_FUNC, s => new Proto_SC_ObjAdditional
            {
                Objs = { new Proto_SC_ObjAdditional_Objs { Index = m_ObjIndex, X = msg.X, Y = msg.Y, Act = act } },
            });
            List<string> team = m_World.TeamOf(m_Role.Cdkey);
            if (team == null || team[0] != m_Role.Cdkey || (fromX == msg.X && fromY == msg.Y))
            {
                return;
            }
            int dir = msg.Direction.Length > 0 ? char.ToLower(msg.Direction[0]) - 'a' : 0;
            foreach (GameSession member in Others().Where(s => team.Contains(s.m_Role.Cdkey)).OrderBy(s => team.IndexOf(s.m_Role.Cdkey)))
            {
                int x = member.Me.X, y = member.Me.Y;
                if (x == fromX && y == fromY)
                {
                    break;
                }
                member.Me.X = fromX;
                member.Me.Y = fromY;
                member.Send(LSSPROTO.LSSPROTO_WALK_FUNC, new Proto_SC_Walk { X = fromX, Y = fromY, Direction = dir });
                member.OnWalkSeen(new Proto_CS_Walk { X = fromX, Y = fromY }, x, y);
                fromX = x;
                fromY = y;
            }
        }

        /// <summary>One object of the map again, as the client asks for an index it does not know.</summary>
        private void OnUpdateObj(byte[] data)
        {
            var msg = Proto_CS_UpdateObj.Parser.ParseFrom(data);
            GameMap map = MyMap;
            Proto_ObjData obj = Others().FirstOrDefault(s => s.m_ObjIndex == msg.Objindex)?.CharObj()
                ?? MultiObjs().FirstOrDefault(o => o.Char.Index == msg.Objindex)
                ?? map?.Npcs.Where(n => n.ObjIndex == msg.Objindex).Select(NpcObj).FirstOrDefault()
                ?? map?.Ground.Where(g => g.ObjIndex == msg.Objindex).Select(GroundObj).FirstOrDefault();
            if (obj != null)
            {
                Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, new Proto_SC_UpdateObj { KUid = m_Role.Cdkey, Objs = { obj } });
            }
        }

        /// <summary>Looking at an NPC of this map starts its talk: another part's function, the healer's list, or its first window.</summary>
        private void OnLook(byte[] data)
        {
            var msg = Proto_CS_Look.Parser.ParseFrom(data);
            Npc npc = m_World.FindNpc(msg.Objindex, out GameMap map);
            if (npc == null || map != MyMap)
            {
                return;
            }
            if (NpcFuns.TryGetValue(npc.Fun, out Action<Npc> fun))
            {
                fun(npc);
            }
            else if (npc.Fun == "healer")
            {
                SendWindow(npc, -1, new NpcWindow { Type = 2, Text = HealList() });
            }
            else if (npc.Windows.Count > 0)
            {
                SendWindow(npc, 0, npc.Windows[0]);
            }
        }

        /// <summary>A window of the NPC's talk; seqno tells the reply which window it answers.</summary>
        public void SendWindow(Npc npc, int seqno, NpcWindow window)
        {
            Send(LSSPROTO.LSSPROTO_WINDOWS_FUNC, new Proto_SC_Windows
            {
                WindowsType = window.Type, ButtonType = window.Buttons, Seqno = seqno, Objindex = npc.ObjIndex,
                Data = window.Text, Name = npc.Name, AniId = npc.Image, KUid = m_Role.Cdkey,
            });
        }

        /// <summary>
        /// A reply to an NPC's window: the button's value (or 64 + the picked line) leads to the next window;
        /// any other answer ends the talk (a Close window).
        /// </summary>
        private void OnWindows(byte[] data)
        {
            var msg = Proto_CS_Windows.Parser.ParseFrom(data);
            Npc npc = m_World.FindNpc(msg.Objindex, out GameMap map);
            if (npc == null || map != MyMap)
            {
                return;
            }
            if (NpcReplies.TryGetValue(npc.Fun, out Action<Npc, Proto_CS_Windows> reply))
            {
                reply(npc, msg);
                return;
            }
            if (npc.Fun == "healer")
            {
                Heal(npc, msg.Data);
                return;
            }
            string chosen = msg.Select > 0 ? msg.Select.ToString() : int.TryParse(msg.Data, out int line) ? (64 + line).ToString() : "";
            if (msg.Seqno >= 0 && msg.Seqno < npc.Windows.Count && npc.Windows[msg.Seqno].Next.TryGetValue(chosen, out int next) && next < npc.Windows.Count)
            {
                SendWindow(npc, next, npc.Windows[next]);
                return;
            }
            SendWindow(npc, msg.Seqno, new NpcWindow { Type = 4 });
        }

        /// <summary>
        /// The healer's list: four fields a target (name, pet slot, injury, price), the character first, then its
        /// pets; a price is the HP and MP the target lacks, one gold a point.
        /// </summary>
        private string HealList()
        {
            Character c = Me;
            var rows = new List<string> { string.Join("|", c.Name, -1, 0, Math.Max(0, c.MaxHp - c.Hp) + Math.Max(0, c.MaxMp - c.Mp)) };
            rows.AddRange(HealPets().Select(p => string.Join("|", p.Name, p.Index, p.Injury, Math.Max(0, p.MaxHp - p.Hp) + Math.Max(0, p.MaxMp - p.Mp))));
            return string.Join("|", rows);
        }

        private List<Proto_PetInfo> HealPets()
        {
            return Me.Pets.OrderBy(p => p.Index).ToList();
        }

        /// <summary>
        /// Heals the healer's list ("7" all of it, "n" its n-th row) for the price of the rows, or tells that the gold
        /// is short.
        /// </summary>
        private void Heal(Npc npc, string target)
        {
            Character c = Me;
            List<Proto_PetInfo> pets = HealPets();
            int row = target == "7" ? 0 : int.TryParse(target, out int n) && n >= 1 && n <= pets.Count + 1 ? n : -1;
            if (row < 0)
            {
                SendWindow(npc, -1, new NpcWindow { Type = 4 });
                return;
            }
            bool healMe = row <= 1;
            List<Proto_PetInfo> healed = row == 0 ? pets : row == 1 ? new List<Proto_PetInfo>() : new List<Proto_PetInfo> { pets[row - 2] };
            int price = (healMe ? Math.Max(0, c.MaxHp - c.Hp) + Math.Max(0, c.MaxMp - c.Mp) : 0)
                + healed.Sum(p => Math.Max(0, p.MaxHp - p.Hp) + Math.Max(0, p.MaxMp - p.Mp));
            if (c.Gold < price)
            {
                SendWindow(npc, -1, new NpcWindow { Text = "魔币不足，治疗需要" + price + "魔币。", Buttons = "1|确 定" });
                return;
            }
            c.Gold -= price;
            if (healMe)
            {
                c.Hp = c.MaxHp;
                c.Mp = c.MaxMp;
                SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP, p => p.Hp = c.Hp);
                SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP, p => p.Mp = c.Mp);
            }
            foreach (Proto_PetInfo pet in healed)
            {
                pet.Hp = pet.MaxHp;
                pet.Mp = pet.MaxMp;
                pet.Injury = 0;
                SendPet(pet.Index);
            }
            SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, p => p.Gold = c.Gold);
            SendWindow(npc, -1, new NpcWindow { Text = "治疗完毕，花费" + price + "魔币。", Buttons = "1|确 定" });
        }

        /// <summary>Words typed to an NPC: its answer to the first of its keywords the text holds, else its answer to "".</summary>
        private void OnNpcTalk(Proto_CS_Talk msg)
        {
            Npc npc = m_World.FindNpc(msg.Objindex, out GameMap map);
            if (npc == null || map != MyMap || string.IsNullOrWhiteSpace(msg.Msg))
            {
                return;
            }
            string answer = npc.Answers.FirstOrDefault(a => a.Key != "" && msg.Msg.Contains(a.Key)).Value;
            if (answer == null && !npc.Answers.TryGetValue("", out answer))
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_TALK_FUNC, new Proto_SC_TalkEx
            {
                Msg = answer, Objindex = npc.ObjIndex, Player = new Proto_PlayerInfo { Name = npc.Name }, Time = Now(), KUid = m_Role.Cdkey,
            });
        }

        private void OnSprint(bool run)
        {
            if (Me == null)
            {
                return;
            }
            Me.WalkSpeed = run ? RunSpeed : 100;
            SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WALKSPEED, p => p.WalkSpeed = Me.WalkSpeed);
        }

        /// <summary>Picks up gold or an item from the ground of this map; the others on the map stop seeing it.</summary>
        private void OnPickup(byte[] data)
        {
            var msg = Proto_CS_PickupItem.Parser.ParseFrom(data);
            GameMap map = MyMap;
            GroundObject g = map?.Ground.FirstOrDefault(o => o.ObjIndex == msg.Objindex);
            if (g == null || !TakeFromGround(g))
            {
                return;
            }
            map.Ground.Remove(g);
            var clear = new Proto_SC_ClearObj { Indexs = { g.ObjIndex } };
            Send(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC, clear);
            ToOthers(LSSPROTO.LSSPROTO_CLEAR_OBJ_FUNC, s => clear);
        }

        /// <summary>What the ground object gives the character: gold, an item into the bag, a pet into a free slot; false (with the reason) when there is no room.</summary>
        private bool TakeFromGround(GroundObject g)
        {
            Character c = Me;
            if (g.Type == 3)
            {
                c.Gold += g.Gold;
                SendPlayerField(m_Role, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, p => p.Gold = c.Gold);
                return true;
            }
            if (g.Type == 1)
            {
                int slot = c.FreePetSlot();
                if (slot < 0 || g.Pet == null)
                {
                    SendSystem("宠物栏已满，无法捡起。");
                    return false;
                }
                Proto_PetInfo pet = g.Pet.Clone();
                pet.Index = slot;
                c.Pets.Add(pet);
                SendPet(slot);
                return true;
            }
            List<int> slots = c.AddItem(m_World, g.ItemId, g.Pile);
            if (slots == null)
            {
                SendSystem("背包已满，无法捡起。");
                return false;
            }
            SendItems(slots);
            return true;
        }

        /// <summary>The quest events of the character: 32 words of 32 bits each, for in progress, completed and reset.</summary>
        private void SendMissions()
        {
            var msg = new Proto_SC_MissionEx { KUid = m_Role.Cdkey };
            msg.Progress.Add(Bits(Me.MissionNow));
            msg.Completeds.Add(Bits(Me.MissionDone));
            msg.Resetarray.Add(Bits(Me.MissionReset));
            Send(LSSPROTO.LSSPROTO_MISSIONEX_FUNC, msg);
        }

        private static int[] Bits(List<int> events)
        {
            var words = new int[32];
            foreach (int e in events.Where(e => e >= 0 && e < 1024))
            {
                words[e / 32] |= 1 << (e % 32);
            }
            return words;
        }

        /// <summary>Resetting a quest (its reset event id): the event is marked reset and done no more.</summary>
        private void OnResetTask(byte[] data)
        {
            var msg = Proto_CS_ResetTask.Parser.ParseFrom(data);
            if (Me == null || !int.TryParse(msg.Id, out int id))
            {
                return;
            }
            Me.MissionDone.Remove(id);
            Me.MissionNow.Remove(id);
            if (!Me.MissionReset.Contains(id))
            {
                Me.MissionReset.Add(id);
            }
            SendMissions();
        }

        /// <summary>Digging on the spot: on the treasure floor, the next find of the world lies at the character's feet.</summary>
        private void OnDig(byte[] data)
        {
            GameMap map = MyMap;
            Treasure dig = m_World.Dig;
            if (map == null || dig == null || dig.Finds.Count == 0 || Me.ItemAt(2)?.Id != dig.ShovelId)
            {
                SendSystem("没有装备挖宝铲，无法挖宝。");
                return;
            }
            if (map.Floor != dig.Floor)
            {
                SendSystem("这里什么也挖不到。");
                return;
            }
            GroundObject find = dig.Finds[dig.Next++ % dig.Finds.Count];
            var g = new GroundObject { Type = find.Type, Name = find.Name, Image = find.Image, ItemId = find.ItemId, Pile = find.Pile, Gold = find.Gold, Pet = find.Pet, X = Me.X, Y = Me.Y, ObjIndex = m_World.NextObjIndex() };
            map.Ground.Add(g);
            var objs = new Proto_SC_UpdateObj { KUid = m_Role.Cdkey, Objs = { GroundObj(g) } };
            Send(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, objs);
            ToOthers(LSSPROTO.LSSPROTO_UPDATE_OBJ_FUNC, s => objs);
            SendSystem("你挖到了" + (g.Type == 3 ? g.Gold + "魔币" : g.Name) + "！");
        }

        /// <summary>A system line of the chat strip.</summary>
        private void SendSystem(string text)
        {
            Send(LSSPROTO.LSSPROTO_TALK_FUNC, new Proto_SC_TalkEx { Msg = text, Channel = PROTO_CHANNEL_TYPE.PROTO_CHANNEL_TYPE_SYSTEM, Time = Now(), KUid = m_Role.Cdkey });
        }
    }
}
