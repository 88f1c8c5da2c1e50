/*
 * One emote button in the action panel. OnInit takes the Button on the collector's object and
 * wires its click. A click turns Action into a numeric code, sends it to the server with the
 * player's location, and plays the animation on the local player at once.
 */
using Moli;
using UnityEngine;
using UnityEngine.UI;

public partial class Com_Action
{
    public ActionType Action;
    public Button m_Button;
    private void OnInit()
    {
        m_Button = collector.GetComponent<Button>();
        m_Button.onClick.AddListener(SendActionMessage);
    }

    private void OnClear()
    {
        m_Button = null;
    }

    void SendActionMessage()
    {
        // stand and sit have explicit codes, 31 and 30. Every other action sends its enum value
        // cast to a byte, so a value of 260 would be sent as 4.
        int num = 0;
        switch (Action)
        {
            case ActionType.stand:
                num = 31;
                break;
            case ActionType.sit:
                num = 30;
                break;
            default:
                num = (byte)Action;
                break;
        }

        Manager<RoleManager>.Instance.SendAction(PlayerDataHolder.location.x, PlayerDataHolder.location.y, num);
        Manager<PlayerManager>.Instance.playerEntity.DisplaySys.Play(Action, true);
    }
}
