/*
 * Drives a HUD panel that holds a red-packet button and an on-screen joystick. InitGeneralObjects
 * takes the button from reference-map slot 0 and builds a Com_Joystick from slot 1. OnShow
 * subscribes to family, role and battle events and to input drag and click-up, and OnDestroy
 * removes the input handlers. A drag outside UI starts the joystick, later drags move it, and a
 * click-up or entering battle hides it.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class MiddleBtnsPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/middlebtnspanel/middlebtnspanel.prefab";
    public ReferenceCollector collector;
    public CustomButton m_Btn_RedPacket;
    public Com_Joystick m_Com_Joystick;
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objects = collector.ReferenceMap;
        m_Btn_RedPacket = objects[0] as CustomButton;
        m_Com_Joystick = new Com_Joystick();
        m_Com_Joystick.InitGeneralObjects((ReferenceCollector)(objects[1] as ExportUI));
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Btn_RedPacket = null;
        m_Com_Joystick.ClearGeneralObjects();
        m_Com_Joystick = null;
    }

    /// <summary>
    /// Registers on the HUD layer with two repel types and joins the HUD repel group. The panel is
    /// deactivated when repelled and reactivated when the repel is cancelled.
    /// </summary>
    public MiddleBtnsPanel() : base(EUILayer.HUD, EUIRepelType.Repel_NormalPanels, EUIRepelType.Repel_HUD_BAGUA)
    {
        this.customRepelGroupId = (int)EUIRepelType.HUD;
    }

    protected override void OnShow()
    {
        TrustEventHandle(Manager<FamilyManager>.Instance.OnEvent.Add(OnRedPacketEvent));
        TrustEventHandle(Manager<RoleManager>.Instance.OnEvent.Add(OnRoleMgsCallback));
        TrustEventHandle(Manager<BattleManager>.Instance.OnEvent.Add(OnBattleEventCallback));

        m_Btn_RedPacket.onClick.AddListener(OnClickRedPacketBtn);

        Manager<InputManager>.Instance.OnDrage += OnDrage;
        Manager<InputManager>.Instance.OnClickUp += OnClickUp;
    }

    protected override void OnDestroy()
    {
        Manager<InputManager>.Instance.OnDrage -= OnDrage;
        Manager<InputManager>.Instance.OnClickUp -= OnClickUp;
    }

    protected override void OnCustomCancelRepel()
    {
        SetActive(true);
    }
    protected override void OnCustomRepel()
    {
        SetActive(false);
    }
    void OnRedPacketEvent(FamilyEventType type, object obj)
    {
        if (type == FamilyEventType.RedPacket)
        {
            // The button is visible exactly while there is at least one red-packet record.
            bool flag = Manager<FamilyManager>.Instance.m_RedPacketRecord.Count > 0;
            m_Btn_RedPacket.gameObject.SetActive(flag);
        }
    }
    void OnClickRedPacketBtn()
    {
        var data = Manager<FamilyManager>.Instance.m_RedPacketRecord;
        if (data.Count > 0)
        {
            // Opens the red-packet panel for only the first record in the collection's enumeration
            // order; the loop exits after one pass.
            foreach (Proto_RedPacket_Info redEnvelopeGetInfo in data.Values)
            {
                var panel = UIManager.GetUIPanel<RedPacketPanel>();
                panel.Open(redEnvelopeGetInfo);
                break;
            }
        }
    }

    void OnRoleMgsCallback(ROLE_TYPE_EVENT type, object _obj)
    {
        if (type == ROLE_TYPE_EVENT.GAME_ENTER)
        {
            // On entering the game, stored records are discarded and the button is hidden, so
            // earlier records are not offered.
            Manager<FamilyManager>.Instance.m_RedPacketRecord.Clear();
            m_Btn_RedPacket.gameObject.SetActive(false);
        }
    }

    void OnBattleEventCallback(BATTLE_TYPE_EVENT type, object obj)
    {
        if (type == BATTLE_TYPE_EVENT.ENTER_BATTEL)
        {
            this.m_Com_Joystick.Hide();
        }
    }

    /// <summary>
    /// Ignored in battle or when the joystick setting is off. A drag that begins while the joystick
    /// is idle and the pointer is not over UI places the joystick from the start and current
    /// positions. While the joystick is moving, later drags only update its position.
    /// </summary>
    void OnDrage(Vector2 startPos, Vector2 endPos)
    {
        if (BattleDataHolder.IsInBattle || !GameConfig.systemConfig.joystickSwitch)
        {
            return;
        }
        if (!MapManager.instance.isJoystickMoving && !UIManager.IsClickUI())
        {
            m_Com_Joystick.SetAlive(startPos, endPos);
        }
        else
        {
            if (MapManager.instance.isJoystickMoving)
                m_Com_Joystick.OnDrag(endPos);
        }
    }

    void OnClickUp(Vector2 upPos)
    {
        m_Com_Joystick.Hide();
    }
}
