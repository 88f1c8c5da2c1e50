// Game server stand-in: one client's game socket — the client's framing (NetworkClient) and the replies its handlers expect.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Google.Protobuf;

namespace GameServer
{
    /// <summary>
    /// A frame is a 12-byte little-endian header (ushort body length, ushort LSSPROTO id, long Unix ms)
    /// and the protobuf body. Bodies are plain: the client encrypts only the ids that
    /// EncryptionManager.InitConnectPacket marked, and nothing calls it.
    /// </summary>
    public partial class GameSession
    {
        private const int HeaderSize = 12;

        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;
        private readonly World m_World;
        private readonly Dictionary<LSSPROTO, Action<byte[]>> m_Handlers;
        private Role m_Role;
        private int m_ObjIndex;

        public GameSession(TcpClient client, World world)
        {
            m_Client = client;
            m_Stream = client.GetStream();
            m_World = world;
            m_Handlers = new Dictionary<LSSPROTO, Action<byte[]>>
            {
                [LSSPROTO.LSSPROTO_LOGIN_FUNC] = OnLogin,
                [LSSPROTO.LSSPROTO_CREATECHAR_FUNC] = OnCreateChar,
                [LSSPROTO.LSSPROTO_CHARLOGIN_FUNC] = OnCharLogin,
                [LSSPROTO.LSSPROTO_ECHO_FUNC] = OnEcho,
                [LSSPROTO.LSSPROTO_WALK_FUNC] = OnWalk,
                [LSSPROTO.LSSPROTO_CHARLOGOUT_FUNC] = OnCharLogout,
                [LSSPROTO.LSSPROTO_LOGIN_SWITCH] = OnLoginSwitch,
            };
            RegisterMessageBox();
            RegisterAccount();
            RegisterMaps();
            RegisterBattle();
            RegisterItems();
            RegisterPets();
            RegisterCharacter();
            RegisterShops();
            RegisterSocial();
            RegisterActivities();
        }

        /// <summary>Each area's pushes after the character's own data on entering the game (its bag, its pets...), added in the area's Register method (RegisterItems, RegisterPets...).</summary>
        private readonly List<Action> m_OnCharLogin = new List<Action>();

        /// <summary>
        /// Each area's handlers, added to m_Handlers in the area's own file (GameSession.Items.cs, GameSession.Pets.cs...). A
        /// message that several areas answer is chained (each handler takes what it knows and hands on the rest).
        /// </summary>
        partial void RegisterMessageBox();
        partial void RegisterAccount();
        partial void RegisterMaps();
        partial void RegisterBattle();
        partial void RegisterItems();
        partial void RegisterPets();
        partial void RegisterCharacter();
        partial void RegisterShops();
        partial void RegisterSocial();
        partial void RegisterActivities();

        public void Run()
        {
            byte[] head = new byte[HeaderSize];
            try
            {
                while (true)
                {
                    ReadFull(head);
                    var body = new byte[BinaryPrimitives.ReadUInt16LittleEndian(head)];
                    var id = (LSSPROTO)BinaryPrimitives.ReadUInt16LittleEndian(head.AsSpan(2));
                    ReadFull(body);
                    Console.WriteLine($"game {m_Role?.Cdkey ?? "-"} <- {id}");
                    lock (m_World)
                    {
                        if (m_Handlers.TryGetValue(id, out Action<byte[]> handler))
                        {
                            handler(body);
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidProtocolBufferException)
            {
            }
            finally
            {
                lock (m_World)
                {
                    if (m_Role != null)
                    {
                        m_Role.Online = false;
                    }
                    m_Multi.ForEach(r => r.Online = false);
                    LeaveMap();
                }
                Close();
                Console.WriteLine($"game {m_Role?.Cdkey ?? "-"} disconnected");
            }
        }

        public void Close()
        {
            m_Client.Close();
        }

        private void ReadFull(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = m_Stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
        }

        /// <summary>Frames and sends a message; nothing to a connection that has dropped.</summary>
        private void Send(LSSPROTO id, IMessage msg)
        {
            byte[] body = msg.ToByteArray();
            var frame = new byte[HeaderSize + body.Length];
            BinaryPrimitives.WriteUInt16LittleEndian(frame, (ushort)body.Length);
            BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(2), (ushort)id);
            BinaryPrimitives.WriteInt64LittleEndian(frame.AsSpan(4), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            body.CopyTo(frame, HeaderSize);
            try
            {
                lock (m_Stream)
                {
                    m_Stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                return; // a session that has dropped (another session's push to it)
            }
            Console.WriteLine($"game {m_Role?.Cdkey ?? "-"} -> {id}");
        }

        private void OnLogin(byte[] data)
        {
            var msg = Proto_CS_Login.Parser.ParseFrom(data);
            Role role = m_World.FindRole(msg.Cdkey);
            var reply = new Proto_SC_Login();
            if (role == null || role.Pass != msg.Passwd)
            {
                reply.Result = 1;
                reply.Data = "账号或密码错误";
            }
            else if (role.DeleteAt > 0)
            {
                reply.Result = 2;
                reply.Data = "角色删除中";
            }
            else
            {
                m_Role = role;
                role.Online = true;
                reply.AdvancedVersion = role.AdvancedVersion;
            }
            Send(LSSPROTO.LSSPROTO_LOGIN_FUNC, reply);
        }

        private void OnCreateChar(byte[] data)
        {
            var msg = Proto_CS_Createchar.Parser.ParseFrom(data);
            var reply = new Proto_SC_Createchar { Result = "failed" };
            if (m_Role == null)
            {
                reply.Data = "请先登录";
            }
            else if (m_Role.Character != null)
            {
                reply.Data = "角色已存在";
            }
            else if (string.IsNullOrWhiteSpace(msg.Charname) || m_World.NameTaken(msg.Charname))
            {
                reply.Data = "名字已被使用";
            }
            else
            {
                StartPoint start = m_World.Start;
                m_Role.Character = new Character
                {
                    Name = msg.Charname, Imgno = msg.Imgno,
                    Vital = msg.Vital, Str = msg.Str, Tgh = msg.Tgh, Quick = msg.Quick, Magic = msg.Magic,
                    Earth = msg.Earth, Water = msg.Water, Fire = msg.Fire, Wind = msg.Wind,
                    MaxHp = 100 + msg.Vital * 10, MaxMp = 50 + msg.Magic * 10,
                    MapId = start.MapId, Floor = start.Floor, X = start.X, Y = start.Y, CreateTime = Now(),
                };
                m_Role.Character.Hp = m_Role.Character.MaxHp;
                m_Role.Character.Mp = m_Role.Character.MaxMp;
                reply.Result = "successful";
            }
            Send(LSSPROTO.LSSPROTO_CREATECHAR_FUNC, reply);
        }

        /// <summary>
        /// Entering the map: no direct reply; the pushes in the order the client needs them
        /// (its uid first, then the server info, the character, the settings, the map).
        /// </summary>
        private void OnCharLogin(byte[] data)
        {
            Character c = m_Role?.Character;
            if (c == null)
            {
                Send(LSSPROTO.LSSPROTO_KICK_OUT, new Proto_SC_KickOut { Notice = "角色不存在" });
                return;
            }
            string uid = m_Role.Cdkey;
            if (m_ObjIndex == 0)
            {
                m_ObjIndex = m_World.NextObjIndex();
            }
            Send(LSSPROTO.LSSPROTO_SELECTPLAYERNO_FUNC, new Proto_SC_SelectPlayerNo { Uid = uid });
            Send(LSSPROTO.LSSPROTO_SERVER_INFO_FUNC, new Proto_SC_ServerInfo
            {
                Objindex = m_ObjIndex, Servertime = Now(), Servernumber = m_World.ServerNumber, KUid = uid,
            });
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, UpdatePlayer(m_Role, m_ObjIndex));
            m_OnCharLogin.ForEach(push => push());
            Send(LSSPROTO.LSSPROTO_CONFIG_FUNC, new Proto_SC_Config { Flg = c.Flags, KUid = uid });
            EnterMap();
        }

        /// <summary>A character's data as the client keeps it (UPDATE_PLAYER with every field, through PlayerFields).</summary>
        private Proto_SC_UpdatePlayer UpdatePlayer(Role role, int objIndex)
        {
            return PlayerFields(role.Cdkey, role.Character, objIndex, s_LoginFields);
        }

        /// <summary>The fields of UpdatePlayer, in the order they are sent.</summary>
        private static readonly PROTO_PLAYER_TYPE[] s_LoginFields =
        {
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CDKEY, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_NAME, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_BASEIMAGE,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LEVEL, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_JOB, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXHP,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAXMP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MP,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EXP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPEXP, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VITAL,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STR, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TGH, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DEX,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAGIC, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_EARTH, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WATER,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FIRE, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_WIND, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAYVIGOR, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONEITEM,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_OBJINDEX, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_MAPID, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_FLOOR,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GMMODE, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_LOCKFLAG, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ENCOUNTERSTATUS,
            PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DOWNLOAD, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_OFFLINETIME,
        };

        private void OnEcho(byte[] data)
        {
            Send(LSSPROTO.LSSPROTO_ECHO_FUNC, new Proto_SC_Echo { Time = Now() });
        }

        private void OnWalk(byte[] data)
        {
            var msg = Proto_CS_Walk.Parser.ParseFrom(data);
            if (m_Role?.Character != null)
            {
                m_Role.Character.X = msg.X;
                m_Role.Character.Y = msg.Y;
            }
        }

        private void OnCharLogout(byte[] data)
        {
            if (m_Role != null)
            {
                m_Role.Online = false;
            }
            Send(LSSPROTO.LSSPROTO_CHARLOGOUT_FUNC, new Proto_SC_Charlogout { Result = "successful" });
        }

        /// <summary>Every line is this socket: a switch to a line of the list (1-based) succeeds at once.</summary>
        private void OnLoginSwitch(byte[] data)
        {
            var msg = Proto_CS_LoginSwitch.Parser.ParseFrom(data);
            bool ok = m_World.ServerGroups.Any(g => g.Servers.Any(l => l.Index + 1 == msg.Gmsv));
            Send(LSSPROTO.LSSPROTO_LOGIN_SWITCH, new Proto_SC_LoginSwitch { Succ = ok, Error = ok ? "" : "线路不存在" });
        }

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
