// Game server stand-in: top-up. Billing is not rebuilt: a top-up gets its platforms and then an order
// with a pay link, and the order stays unpaid (no goods) until a test's own call marks it paid (World.MarkPaid):
// crystal or magic-core packs give their currency, the Type 2 rows their card, the investment plan or flash goods.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>
        /// "获取平台": the platforms for the recharge row Id, "获取魔核平台" for a custom magic-core amount; "充值": an
        /// order for that row, "魔核充值": an order of Money yuan of magic cores; both answered with the pay link and the
        /// order number, unpaid.
        /// </summary>
        private void OnRecharge(byte[] data)
        {
            var msg = Proto_CS_Recharge.Parser.ParseFrom(data);
            Role role = RoleOf(msg.KUid);
            if (role?.Character == null)
            {
                return;
            }
            var reply = new Proto_SC_Recharge { Type = msg.Type, Id = msg.Id, KUid = role.Cdkey };
            JsonNode row = m_World.ConfigRow("other_tbrechargeconfig", "Id", msg.Id);
            if (msg.Type == "获取平台" || msg.Type == "获取魔核平台")
            {
                if (row == null && msg.Type == "获取平台")
                {
                    reply.Msg = "充值项不存在";
                }
                else
                {
                    reply.Plats.Add(m_World.PayPlats);
                }
            }
            else if (msg.Type == "充值" || msg.Type == "魔核充值")
            {
                bool custom = msg.Type == "魔核充值";
                JsonNode settings = m_World.ConfigRows("other_tbrechargebaseconfig").FirstOrDefault();
                int rate = (int?)settings?["MagicCoreClustom"] ?? 0;
                if (!m_World.PayPlats.ContainsKey(msg.Plat))
                {
                    reply.Msg = "支付方式不可用";
                }
                else if (custom ? msg.Money <= 0 || rate <= 0 : row == null)
                {
                    reply.Msg = "充值金额不正确";
                }
                else
                {
                    int type = (int?)row?["Type"] ?? 3;
                    var order = new RechargeOrder
                    {
                        Id = DateTime.Now.ToString("yyyyMMddHHmmss") + (m_World.Orders.Count + 1).ToString("D4"),
                        Cdkey = role.Cdkey, RechargeId = msg.Id, Plat = msg.Plat,
                        Rmb = custom ? msg.Money : (int?)row["Rmb"] ?? 0,
                        Currency = custom || type == 3 ? PROTO_CURRENCY.PROTO_CURRENCY_MAGIC_CORE : type == 1 ? PROTO_CURRENCY.PROTO_CURRENCY_CRYSTAL : PROTO_CURRENCY.PROTO_CURRENCY_NONE,
                        Amount = custom ? msg.Money * rate : (int?)row["TotalMagic"] ?? 0,
                    };
                    m_World.Orders.Add(order);
                    reply.Url = $"http://127.0.0.1/pay/{order.Plat}/{order.Id}";
                    reply.Order = order.Id;
                    reply.Msg = "订单未支付，支付完成后到账";
                }
            }
            else
            {
                return;
            }
            Send(LSSPROTO.LSSPROTO_RECHARGE_FUNC, reply);
        }
    }
}
