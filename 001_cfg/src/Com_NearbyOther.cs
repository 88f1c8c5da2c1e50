/*
 * A card for one nearby character, showing a role preview, name, level and profession, plus one
 * action button whose caption depends on a type code. InitGeneralObjects reads eleven ReferenceMap
 * slots and builds the Com_PetAnimator child. OnInit then wraps that child in a UICharacterEntity
 * and gathers the five team toggles. SetData fills the texts, hands the character to the entity
 * for display and, for type 1, lights the team toggles up to the character's teamnum. The button
 * passes the stored CharacterData to the callback from the latest SetData, and OnClear destroys
 * the entity and detaches that listener before ClearGeneralObjects drops the widgets.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Com_NearbyOther : IUIGeneral
{
    #region 模板代码
    public const string RESPATH = "assets/res/prefabs/ui/panels/nearby/com_nearbyother.prefab";
    public ReferenceCollector collector = null;

    public Com_PetAnimator m_Com_Role;
    public TextMeshProUGUI m_Txt_Profession;
    public TextMeshProUGUI m_Txt_Level;
    public CustomButton m_Btn_Team;
    public GameObject m_Obj_Teams;
    public CustomToggle m_Tog_Team1;
    public CustomToggle m_Tog_Team2;
    public CustomToggle m_Tog_Team3;
    public CustomToggle m_Tog_Team4;
    public CustomToggle m_Tog_Team5;
    public TextMeshProUGUI m_Txt_Name;

    /// <summary>
    /// The character last given to SetData. It is what the button reports.
    /// </summary>
    private CharacterData m_Info;
    /// <summary>
    /// Replaced on every SetData and invoked by OnClickTeam.
    /// </summary>
    private Action<CharacterData> m_Callback;
    private Toggle[] m_Toggles;
    private UICharacterEntity mCharacterEntity;

    void OnInit()
    {
        // The entity is built from the role animator, so m_Com_Role must be initialised first.
        // InitGeneralObjects does that before it calls OnInit.
        mCharacterEntity = new UICharacterEntity(m_Com_Role.ToCharacterDisplayer());
        m_Toggles = new Toggle[5];
        m_Btn_Team.onClick.AddListener(OnClickTeam);
        m_Toggles[0] = m_Tog_Team1;
        m_Toggles[1] = m_Tog_Team2;
        m_Toggles[2] = m_Tog_Team3;
        m_Toggles[3] = m_Tog_Team4;
        m_Toggles[4] = m_Tog_Team5;
    }

    void OnClear()
    {
        // Runs inside ClearGeneralObjects before m_Com_Role is cleared, so the entity is destroyed
        // while the animator it wraps still exists.
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
        // Detaches the listener added in OnInit, so a reused button no longer calls this card.
        m_Btn_Team.onClick.RemoveListener(OnClickTeam);
        m_Toggles = null;
    }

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
        var UnityEngineObjects = collector.ReferenceMap;
        m_Com_Role = new Com_PetAnimator();
        // Slots 0 to 10 must follow the prefab's ReferenceMap order. Slot 0 is an ExportUI for the
        // role animator, and slots 5 to 9 are the five team toggles.
        m_Com_Role.InitGeneralObjects(UnityEngineObjects[0] as ExportUI);
        m_Txt_Profession = UnityEngineObjects[1] as TextMeshProUGUI;
        m_Txt_Level = UnityEngineObjects[2] as TextMeshProUGUI;
        m_Btn_Team = UnityEngineObjects[3] as CustomButton;
        m_Obj_Teams = UnityEngineObjects[4] as GameObject;
        m_Tog_Team1 = UnityEngineObjects[5] as CustomToggle;
        m_Tog_Team2 = UnityEngineObjects[6] as CustomToggle;
        m_Tog_Team3 = UnityEngineObjects[7] as CustomToggle;
        m_Tog_Team4 = UnityEngineObjects[8] as CustomToggle;
        m_Tog_Team5 = UnityEngineObjects[9] as CustomToggle;
        m_Txt_Name = UnityEngineObjects[10] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Com_Role.ClearGeneralObjects();
        m_Com_Role = null;
        m_Txt_Profession = null;
        m_Txt_Level = null;
        m_Btn_Team = null;
        m_Obj_Teams = null;
        m_Tog_Team1 = null;
        m_Tog_Team2 = null;
        m_Tog_Team3 = null;
        m_Tog_Team4 = null;
        m_Tog_Team5 = null;
        m_Txt_Name = null;
    }
    #endregion

    public void SetData(CharacterData _info, int type, Action<CharacterData> _callback)
    {
        m_Callback = _callback;
        m_Info = _info;
        // For example, level 7 shows "Lv.7".
        m_Txt_Level.text = string.Format("Lv.{0}", _info.level);
        m_Txt_Profession.text = _info.job;
        m_Txt_Name.text = _info.name;
        // The toggle group is visible only for type 1.
        m_Obj_Teams.SetActive(type == 1);
        mCharacterEntity.SetCharacterData(_info);
        // Types 1 to 4 each set their own button caption. Any other type leaves whatever caption
        // was set before.
        switch (type)
        {
            case 1:
                // Clears every toggle first, so a card reused for a character with a smaller team
                // doesn't keep stale toggles lit. The next loop then lights the first teamnum
                // toggles, for example toggles 0 to 2 for teamnum 3.
                for (int i = 0; i < m_Toggles.Length; i++)
                {
                    m_Toggles[i].isOn = false;
                }
                for (int i = 0; i < _info.teamnum; i++)
                {
                    m_Toggles[i].isOn = true;
                }
                m_Btn_Team.Title.text = "加入队伍";
                break;
            case 2:
                m_Btn_Team.Title.text = "交 易";
                break;
            case 3:
                m_Btn_Team.Title.text = "决 斗";
                break;
            case 4:
                m_Btn_Team.Title.text = "观 战";
                break;
        }
    }

    void OnClickTeam()
    {
        // Does nothing until SetData has supplied a callback.
        m_Callback?.Invoke(m_Info);
    }
}
