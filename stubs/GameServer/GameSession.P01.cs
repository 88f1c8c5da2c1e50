// Game server stand-in: P01's handlers — the header's balances after the character login, the server's message box with its
// cost options and the player's answer (MESSAGEBOX), and the return to town that asks it (MENU 3).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Open server message boxes by their type: what the player's answer (operation, chosen Select) does.</summary>
        private readonly Dictionary<string, Action<int, int>> m_BoxAnswers = new Dictionary<string, Action<int, int>>();

        partial void RegisterP01()
        {
            Action<byte[]> login = m_Handlers[LSSPROTO.LSSPROTO_CHARLOGIN_FUNC];
            m_Handlers[LSSPROTO.LSSPROTO_CHARLOGIN_FUNC] = data =>
            {
                login(data);
                if (m_Role?.Character != null)
                {
                    Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, Balances(m_Role.Character));
                }
            };
            m_Handlers[LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC] = OnMessageBox;
            m_Handlers[LSSPROTO.LSSPROTO_MENU_FUNC] = OnMenu;
        }

        /// <summary>The balances of the header that the login leaves out (vigor of its daily cap, the stones), with the gold.</summary>
        private Proto_SC_UpdatePlayer Balances(Character c)
        {
            var update = new Proto_SC_UpdatePlayer { KUid = m_Role.Cdkey };
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, Gold = c.Gold });
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR, Vigor = c.VigorP01 });
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_DAYVIGOR, DayVigor = c.DayVigorP01 });
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_STONEITEM, Stoneitem = c.StoneItemP01 });
            return update;
        }

        /// <summary>The character's balance in a currency that the return to town may cost (PROTO_CURRENCY gold or vigor).</summary>
        private static ref int Balance(Character c, int moneyType)
        {
            switch (moneyType)
            {
                case 1: return ref c.Gold;
                case 5: return ref c.VigorP01;
            }
            throw new ArgumentOutOfRangeException(nameof(moneyType), moneyType, "no such balance");
        }

        /// <summary>Opens a message box on the client; answer gets the player's operation (0 confirm, 1 cancel) and chosen Select.</summary>
        private void AskMessageBox(Proto_SC_MessageBox box, Action<int, int> answer)
        {
            box.KUid = m_Role.Cdkey;
            m_BoxAnswers[box.Type] = answer;
            Send(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, box);
        }

        /// <summary>NotifyManager.SendMessageBox: the answer to the open box of that type.</summary>
        private void OnMessageBox(byte[] data)
        {
            var msg = Proto_CS_MessageBox.Parser.ParseFrom(data);
            if (m_BoxAnswers.Remove(msg.Type, out Action<int, int> answer))
            {
                answer(msg.Operation, msg.Select);
            }
        }

        /// <summary>RoleManager.SendMenu: function 3 returns to town, paid in one of the world's return costs that the player picks.</summary>
        private void OnMenu(byte[] data)
        {
            var msg = Proto_CS_Menu.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (msg.Func != 3 || c == null)
            {
                return;
            }
            var box = new Proto_SC_MessageBox { Type = "回城", SelectType = 1, Title = "回城", Msg = "请选择回城的花费" };
            for (int i = 0; i < m_World.ReturnCosts.Count; i++)
            {
                Cost cost = m_World.ReturnCosts[i];
                box.Info.Add(new Proto_MessageBox { ItemType = 1, MoneyType = cost.MoneyType, Need = cost.Need, Nums = Balance(c, cost.MoneyType), Select = i + 1 });
            }
            AskMessageBox(box, (operation, select) =>
            {
                if (operation != 0 || select < 1 || select > m_World.ReturnCosts.Count)
                {
                    return;
                }
                Cost cost = m_World.ReturnCosts[select - 1];
                ref int balance = ref Balance(c, cost.MoneyType);
                if (balance < cost.Need)
                {
                    AskMessageBox(new Proto_SC_MessageBox { Type = "回城", Btntype = 1, Msg = cost.Name + "不足，无法回城" }, (o, s) => { });
                    return;
                }
                balance -= cost.Need;
                Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, Balances(c));
                StartPoint start = m_World.Start;
                c.MapId = start.MapId;
                c.Floor = start.Floor;
                c.X = start.X;
                c.Y = start.Y;
                Send(LSSPROTO.LSSPROTO_DUNGEON_FUNC, new Proto_SC_Dungeon { KUid = m_Role.Cdkey, Mapid = c.MapId, Floor = c.Floor, X = c.X, Y = c.Y, Maxx = start.MaxX, Maxy = start.MaxY, Bgm = start.Bgm });
            });
        }
    }
}
