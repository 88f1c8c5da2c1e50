// Game server stand-in: the handlers of the return to town — the server's message box with its cost options and the player's answer (MESSAGEBOX),
// and the return to town that asks it (MENU 3). The header's balances go with every character's data (UpdatePlayer).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>Open server message boxes by their type: what the player's answer (operation, chosen Select) does.</summary>
        private readonly Dictionary<string, Action<int, int>> m_BoxAnswers = new Dictionary<string, Action<int, int>>();

        partial void RegisterMessageBox()
        {
            Chain(LSSPROTO.LSSPROTO_MESSAGEBOX_FUNC, OnBoxAnswer);
            Chain(LSSPROTO.LSSPROTO_MENU_FUNC, OnReturnToTown);
        }

        /// <summary>The character's balance in a currency that the return to town may cost (PROTO_CURRENCY gold or vigor).</summary>
        private static ref int Balance(Character c, int moneyType)
        {
            switch (moneyType)
            {
                case 1: return ref c.Gold;
                case 5: return ref c.Vigor;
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

        /// <summary>NotifyManager.SendMessageBox: the answer to an open box of this part's, by its type.</summary>
        private bool OnBoxAnswer(byte[] data)
        {
            var msg = Proto_CS_MessageBox.Parser.ParseFrom(data);
            if (!m_BoxAnswers.Remove(msg.Type, out Action<int, int> answer))
            {
                return false;
            }
            answer(msg.Operation, msg.Select);
            return true;
        }

        /// <summary>RoleManager.SendMenu: function 3 returns to town (the world's start point), paid in one of the world's return costs that the player picks.</summary>
        private bool OnReturnToTown(byte[] data)
        {
            var msg = Proto_CS_Menu.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (msg.Func != 3 || c == null)
            {
                return false;
            }
            var box = new Proto_SC_MessageBox { Type = "回城", SelectType = 1, Title = "回城", Msg = "请选择回城的花费" };
            for (int i = 0; i < m_World.ReturnCosts.Count; i++)
            {
                CurrencyCost cost = m_World.ReturnCosts[i];
                box.Info.Add(new Proto_MessageBox { ItemType = 1, MoneyType = cost.MoneyType, Need = cost.Need, Nums = Balance(c, cost.MoneyType), Select = i + 1 });
            }
            AskMessageBox(box, (operation, select) =>
            {
                if (operation != 0 || select < 1 || select > m_World.ReturnCosts.Count)
                {
                    return;
                }
                CurrencyCost cost = m_World.ReturnCosts[select - 1];
                ref int balance = ref Balance(c, cost.MoneyType);
                if (balance < cost.Need)
                {
                    AskMessageBox(new Proto_SC_MessageBox { Type = "回城", Btntype = 1, Msg = cost.Name + "不足，无法回城" }, (o, s) => { });
                    return;
                }
                balance -= cost.Need;
                SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_GOLD, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_VIGOR);
                ToStart();
            });
            return true;
        }

        /// <summary>Takes the character off its map to the world's start point, on the map there (the return to town, the back to the login point).</summary>
        private void ToStart()
        {
            MoveTo(m_World.Start.MapId, m_World.Start.Floor, m_World.Start.X, m_World.Start.Y);
        }
    }
}
