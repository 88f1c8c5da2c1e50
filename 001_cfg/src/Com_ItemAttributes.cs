/// <summary>
/// Fills one section of an item-info panel with an equipment item's stats. InitGeneralObjects binds
/// every field by position from the prefab's ReferenceCollector. SetData then takes a
/// Proto_EquipData and passes each of twenty stat values through SetEquip, which shows or hides
/// that stat's row and writes its label. The modify argument, kept in m_Modify, switches every row
/// between plain numbers and percentages offset from 100. ClearGeneralObjects drops all references,
/// so the call order is InitGeneralObjects, then SetData as often as needed, then
/// ClearGeneralObjects.
/// </summary>
public class Com_ItemAttributes : IUIGeneral
{
    /// <summary>
    /// Prefab asset path handed out by GetResPath so the loader can find the view this class binds
    /// to.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/iteminfopanel/com_itemattributes.prefab";

    /// <summary>
    /// Kept so ClearGeneralObjects can release it along with every field taken from its
    /// ReferenceMap.
    /// </summary>
    public ReferenceCollector collector;
    public UnityEngine.GameObject m_Obj_Status;
    public UnityEngine.GameObject m_Obj_Stat;
    public CustomToggle m_UTog_1;
    public CustomToggle m_UTog_2;
    public CustomToggle m_UTog_3;
    public CustomToggle m_UTog_4;
    public CustomToggle m_UTog_5;
    public CustomToggle m_UTog_6;
    public CustomToggle m_UTog_7;
    public CustomToggle m_UTog_8;
    public CustomToggle m_UTog_9;
    public CustomToggle m_UTog_10;
    /// <summary>
    /// Each stat has a pair: the GameObject is the whole row that SetEquip activates or
    /// deactivates, and the text is the label inside it that receives the formatted value.
    /// </summary>
    public UnityEngine.GameObject m_Obj_AttackPower;
    public TMPro.TextMeshProUGUI m_Txt_AttackPower;
    public UnityEngine.GameObject m_Obj_DefencePower;
    public TMPro.TextMeshProUGUI m_Txt_DefencePower;
    public UnityEngine.GameObject m_Obj_Agility;
    public TMPro.TextMeshProUGUI m_Txt_Agility;
    public UnityEngine.GameObject m_Obj_MagicPower;
    public TMPro.TextMeshProUGUI m_Txt_MagicPower;
    public UnityEngine.GameObject m_Obj_Recovery;
    public TMPro.TextMeshProUGUI m_Txt_Recovery;
    public UnityEngine.GameObject m_Obj_Poison;
    public TMPro.TextMeshProUGUI m_Txt_Poison;
    public UnityEngine.GameObject m_Obj_Sleep;
    public TMPro.TextMeshProUGUI m_Txt_Sleep;
    public UnityEngine.GameObject m_Obj_Stone;
    public TMPro.TextMeshProUGUI m_Txt_Stone;
    public UnityEngine.GameObject m_Obj_Drunk;
    public TMPro.TextMeshProUGUI m_Txt_Drunk;
    public UnityEngine.GameObject m_Obj_Confusion;
    public TMPro.TextMeshProUGUI m_Txt_Confusion;
    public UnityEngine.GameObject m_Obj_Amnesia;
    public TMPro.TextMeshProUGUI m_Txt_Amnesia;
    public UnityEngine.GameObject m_Obj_Critical;
    public TMPro.TextMeshProUGUI m_Txt_Critical;
    public UnityEngine.GameObject m_Obj_Counter;
    public TMPro.TextMeshProUGUI m_Txt_Counter;
    public UnityEngine.GameObject m_Obj_Hitrate;
    public TMPro.TextMeshProUGUI m_Txt_Hitrate;
    public UnityEngine.GameObject m_Obj_Avoid;
    public TMPro.TextMeshProUGUI m_Txt_Avoid;
    public UnityEngine.GameObject m_Obj_HP;
    public TMPro.TextMeshProUGUI m_Txt_HP;
    public UnityEngine.GameObject m_Obj_MP;
    public TMPro.TextMeshProUGUI m_Txt_MP;
    public UnityEngine.GameObject m_Obj_Charm;
    public TMPro.TextMeshProUGUI m_Txt_Charm;
    public UnityEngine.GameObject m_Obj_Adm;
    public TMPro.TextMeshProUGUI m_Txt_Adm;
    public UnityEngine.GameObject m_Obj_Rss;
    public TMPro.TextMeshProUGUI m_Txt_Rss;

    /// <summary>
    /// Display mode read by SetEquip. Zero shows raw values, and any other value shows a signed
    /// percentage relative to 100. Only SetData assigns it.
    /// </summary>
    private int m_Modify;

    /// <summary>
    /// Hook run at the end of InitGeneralObjects, after every field is bound; currently it does
    /// nothing.
    /// </summary>
    private void OnInit()
    {
    }

    /// <summary>
    /// Hook run at the start of ClearGeneralObjects, while the fields still hold their references.
    /// </summary>
    private void OnClear()
    {
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// When the object has no ReferenceCollector nothing is bound and the fields keep their
    /// previous values, which are null on a fresh instance.
    /// </summary>
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        var go = collectorObj.GetComponent<ReferenceCollector>();
        if (go != null)
        {
            this.InitGeneralObjects(go);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        // Indices are positional, so they must match the order of entries in the prefab's
        // collector. Moving an entry shifts every later field. The as casts give null instead of
        // throwing on a type mismatch, so a bad binding only surfaces later as a
        // NullReferenceException in SetEquip.
        var __ = collector.ReferenceMap;
        this.m_Obj_Status = __[0] as UnityEngine.GameObject;
        this.m_Obj_Stat = __[1] as UnityEngine.GameObject;
        this.m_UTog_1 = __[2] as CustomToggle;
        this.m_UTog_2 = __[3] as CustomToggle;
        this.m_UTog_3 = __[4] as CustomToggle;
        this.m_UTog_4 = __[5] as CustomToggle;
        this.m_UTog_5 = __[6] as CustomToggle;
        this.m_UTog_6 = __[7] as CustomToggle;
        this.m_UTog_7 = __[8] as CustomToggle;
        this.m_UTog_8 = __[9] as CustomToggle;
        this.m_UTog_9 = __[10] as CustomToggle;
        this.m_UTog_10 = __[11] as CustomToggle;
        this.m_Obj_AttackPower = __[12] as UnityEngine.GameObject;
        this.m_Txt_AttackPower = __[13] as TMPro.TextMeshProUGUI;
        this.m_Obj_DefencePower = __[14] as UnityEngine.GameObject;
        this.m_Txt_DefencePower = __[15] as TMPro.TextMeshProUGUI;
        this.m_Obj_Agility = __[16] as UnityEngine.GameObject;
        this.m_Txt_Agility = __[17] as TMPro.TextMeshProUGUI;
        this.m_Obj_MagicPower = __[18] as UnityEngine.GameObject;
        this.m_Txt_MagicPower = __[19] as TMPro.TextMeshProUGUI;
        this.m_Obj_Recovery = __[20] as UnityEngine.GameObject;
        this.m_Txt_Recovery = __[21] as TMPro.TextMeshProUGUI;
        this.m_Obj_Poison = __[22] as UnityEngine.GameObject;
        this.m_Txt_Poison = __[23] as TMPro.TextMeshProUGUI;
        this.m_Obj_Sleep = __[24] as UnityEngine.GameObject;
        this.m_Txt_Sleep = __[25] as TMPro.TextMeshProUGUI;
        this.m_Obj_Stone = __[26] as UnityEngine.GameObject;
        this.m_Txt_Stone = __[27] as TMPro.TextMeshProUGUI;
        this.m_Obj_Drunk = __[28] as UnityEngine.GameObject;
        this.m_Txt_Drunk = __[29] as TMPro.TextMeshProUGUI;
        this.m_Obj_Confusion = __[30] as UnityEngine.GameObject;
        this.m_Txt_Confusion = __[31] as TMPro.TextMeshProUGUI;
        this.m_Obj_Amnesia = __[32] as UnityEngine.GameObject;
        this.m_Txt_Amnesia = __[33] as TMPro.TextMeshProUGUI;
        this.m_Obj_Critical = __[34] as UnityEngine.GameObject;
        this.m_Txt_Critical = __[35] as TMPro.TextMeshProUGUI;
        this.m_Obj_Counter = __[36] as UnityEngine.GameObject;
        this.m_Txt_Counter = __[37] as TMPro.TextMeshProUGUI;
        this.m_Obj_Hitrate = __[38] as UnityEngine.GameObject;
        this.m_Txt_Hitrate = __[39] as TMPro.TextMeshProUGUI;
        this.m_Obj_Avoid = __[40] as UnityEngine.GameObject;
        this.m_Txt_Avoid = __[41] as TMPro.TextMeshProUGUI;
        this.m_Obj_HP = __[42] as UnityEngine.GameObject;
        this.m_Txt_HP = __[43] as TMPro.TextMeshProUGUI;
        this.m_Obj_MP = __[44] as UnityEngine.GameObject;
        this.m_Txt_MP = __[45] as TMPro.TextMeshProUGUI;
        this.m_Obj_Charm = __[46] as UnityEngine.GameObject;
        this.m_Txt_Charm = __[47] as TMPro.TextMeshProUGUI;
        this.m_Obj_Adm = __[48] as UnityEngine.GameObject;
        this.m_Txt_Adm = __[49] as TMPro.TextMeshProUGUI;
        this.m_Obj_Rss = __[50] as UnityEngine.GameObject;
        this.m_Txt_Rss = __[51] as TMPro.TextMeshProUGUI;

        // Called last so the hook sees fully bound fields.
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // Runs before the references are nulled so cleanup code can still reach them.
        OnClear();

        this.collector = null;
        this.m_Obj_Status = null;
        this.m_Obj_Stat = null;
        this.m_UTog_1 = null;
        this.m_UTog_2 = null;
        this.m_UTog_3 = null;
        this.m_UTog_4 = null;
        this.m_UTog_5 = null;
        this.m_UTog_6 = null;
        this.m_UTog_7 = null;
        this.m_UTog_8 = null;
        this.m_UTog_9 = null;
        this.m_UTog_10 = null;
        this.m_Obj_AttackPower = null;
        this.m_Txt_AttackPower = null;
        this.m_Obj_DefencePower = null;
        this.m_Txt_DefencePower = null;
        this.m_Obj_Agility = null;
        this.m_Txt_Agility = null;
        this.m_Obj_MagicPower = null;
        this.m_Txt_MagicPower = null;
        this.m_Obj_Recovery = null;
        this.m_Txt_Recovery = null;
        this.m_Obj_Poison = null;
        this.m_Txt_Poison = null;
        this.m_Obj_Sleep = null;
        this.m_Txt_Sleep = null;
        this.m_Obj_Stone = null;
        this.m_Txt_Stone = null;
        this.m_Obj_Drunk = null;
        this.m_Txt_Drunk = null;
        this.m_Obj_Confusion = null;
        this.m_Txt_Confusion = null;
        this.m_Obj_Amnesia = null;
        this.m_Txt_Amnesia = null;
        this.m_Obj_Critical = null;
        this.m_Txt_Critical = null;
        this.m_Obj_Counter = null;
        this.m_Txt_Counter = null;
        this.m_Obj_Hitrate = null;
        this.m_Txt_Hitrate = null;
        this.m_Obj_Avoid = null;
        this.m_Txt_Avoid = null;
        this.m_Obj_HP = null;
        this.m_Txt_HP = null;
        this.m_Obj_MP = null;
        this.m_Txt_MP = null;
        this.m_Obj_Charm = null;
        this.m_Txt_Charm = null;
        this.m_Obj_Adm = null;
        this.m_Txt_Adm = null;
        this.m_Obj_Rss = null;
        this.m_Txt_Rss = null;
    }

    /// <summary>
    /// Needs InitGeneralObjects to have run and data to be non-null. m_Modify is stored first
    /// because every following SetEquip call reads it, and calling again with new data simply
    /// overwrites each row.
    /// </summary>
    public void SetData(Proto_EquipData data, int modify)
    {
        this.m_Modify = modify;
        this.SetEquip(data.AttackPower, m_Txt_AttackPower, m_Obj_AttackPower);
        this.SetEquip(data.DefencePower, m_Txt_DefencePower, m_Obj_DefencePower);
        this.SetEquip(data.Agility, m_Txt_Agility, m_Obj_Agility);
        this.SetEquip(data.MagicPower, m_Txt_MagicPower, m_Obj_MagicPower);
        this.SetEquip(data.Recovery, m_Txt_Recovery, m_Obj_Recovery);
        this.SetEquip(data.Poison, m_Txt_Poison, m_Obj_Poison);
        this.SetEquip(data.Sleep, m_Txt_Sleep, m_Obj_Sleep);
        this.SetEquip(data.Stone, m_Txt_Stone, m_Obj_Stone);
        this.SetEquip(data.Drunk, m_Txt_Drunk, m_Obj_Drunk);
        this.SetEquip(data.Confusion, m_Txt_Confusion, m_Obj_Confusion);
        this.SetEquip(data.Amnesia, m_Txt_Amnesia, m_Obj_Amnesia);
        this.SetEquip(data.ModCritical, m_Txt_Critical, m_Obj_Critical);
        this.SetEquip(data.ModCounter, m_Txt_Counter, m_Obj_Counter);
        this.SetEquip(data.ModHitrate, m_Txt_Hitrate, m_Obj_Hitrate);
        this.SetEquip(data.ModAvoid, m_Txt_Avoid, m_Obj_Avoid);
        this.SetEquip(data.Hp, m_Txt_HP, m_Obj_HP);
        // The Forcepoint value is shown in the MP row.
        this.SetEquip(data.Forcepoint, m_Txt_MP, m_Obj_MP);
        this.SetEquip(data.FixCharm, m_Txt_Charm, m_Obj_Charm);
        this.SetEquip(data.Adm, m_Txt_Adm, m_Obj_Adm);
        this.SetEquip(data.Rss, m_Txt_Rss, m_Obj_Rss);
    }

    /// <summary>
    /// Formats one stat into its label and toggles its row. A zero value hides the row in both
    /// modes; otherwise the row is shown with text chosen by m_Modify.
    /// </summary>
    private void SetEquip(int value, TMPro.TextMeshProUGUI tmp, UnityEngine.GameObject _obj)
    {
        if (value != 0)
        {
            if (this.m_Modify == 0)
            {
                tmp.text = value.ToString();
                _obj.SetActive(true);
            }
            else
            {
                // Percent mode treats 100 as the neutral value. For example, 120 gives 20 and
                // shows "+20%", 85 gives -15 and shows "-15%", and exactly 100 gives 0 and shows
                // "0%", because only a raw value of 0 hides the row.
                var count = value - 100;
                tmp.text = count > 0 ? string.Format("+{0}%", count) : string.Format("{0}%", count);
                _obj.SetActive(true);
            }
        }
        else
        {
            // The label text is left as it was, but it is invisible with its row.
            _obj.SetActive(false);
        }
    }
}
