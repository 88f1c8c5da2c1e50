// Game server stand-in: items (P05) — the bag pushes and the item, backpack, crafting, crystal and gathering requests.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        partial void RegisterP05()
        {
        }

        /// <summary>ITEM push of the slots named: each slot's item, or an empty slot (UseFlag false) where none is.</summary>
        public void SendItems(IEnumerable<int> slots)
        {
            Character c = m_Role.Character;
            var push = new Proto_SC_Item { KUid = m_Role.Cdkey };
            foreach (int slot in slots.Distinct())
            {
                Item item = c.ItemAt(slot);
                push.Items.Add(item != null ? item.ToProto(m_World) : new Proto_ItemData { Index = slot });
            }
            Send(LSSPROTO.LSSPROTO_ITEM_FUNC, push);
        }

        /// <summary>The whole bag: the open slot count, then every slot.</summary>
        public void SendBag()
        {
            Character c = m_Role.Character;
            var update = new Proto_SC_UpdatePlayer { KUid = m_Role.Cdkey };
            update.Players.Add(new Proto_SC_UpdatePlayer_Players { Type = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ITEMGRIDNUM, ItemGridNum = c.ItemGridNum });
            Send(LSSPROTO.LSSPROTO_UPDATE_PLAYER_FUNC, update);
            SendItems(Enumerable.Range(0, c.ItemGridNum));
        }
    }
}
