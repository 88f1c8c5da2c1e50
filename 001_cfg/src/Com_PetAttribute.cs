/*
 * Pet attribute sheet that fills the level, the experience, HP and MP bars, base stats and
 * advanced stats from a PetData, with two toggles switching between the base and advanced groups.
 * InitGeneralObjects binds the widgets, builds the nested bar, refinement and status components
 * from their ExportUI slots, and wires the toggles to RefreshUi. SetData writes the full sheet.
 * SetBpData then rewrites the base stats with bonus markup, and SetMutationData switches to the
 * advanced tab and plays a counting animation before showing new advanced values. OnClear shares
 * the four tweeners from that animation and kills them before ClearGeneralObjects drops the widget
 * references.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using cfg;
using cfg.Pet;

public class Com_PetAttribute : IUIGeneral
{
    #region Template method

    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_petattribute.prefab";
    /// <summary>
    /// 引用的控件集合
    /// </summary>
    public ReferenceCollector collector;

    /// <summary>
    /// 组件对象
    /// </summary>
    // {FieldDetailContent}
    public Com_RefinementNumIcon m_Com_RefinementNumIcon;
    public TextMeshProUGUI m_Txt_Level;
    public Com_GreenBatEpx m_Com_GreenBatEpx;
    public Com_RedBat m_Com_RedBat;
    public Com_BlueBat m_Com_BlueBat;
    public CustomToggle m_Tog_Select1;
    public CustomToggle m_Tog_Select2;
    public GameObject m_Obj_Base;
    public GameObject m_Obj_BaseInfo;
    public TextMeshProUGUI m_Txt_Hp;
    public TextMeshProUGUI m_Txt_Mp;
    public TextMeshProUGUI m_Txt_AttackPower;
    public TextMeshProUGUI m_Txt_Vital;
    public TextMeshProUGUI m_Txt_DefencPower;
    public TextMeshProUGUI m_Txt_Atk;
    public TextMeshProUGUI m_Txt_Agility;
    public TextMeshProUGUI m_Txt_Def;
    public TextMeshProUGUI m_Txt_MagicPower;
    public TextMeshProUGUI m_Txt_Quick;
    public TextMeshProUGUI m_Txt_Recovety;
    public TextMeshProUGUI m_Txt_Magic;
    public GameObject m_Obj_Advanced;
    public TextMeshProUGUI m_Txt_Critical;
    public TextMeshProUGUI m_Txt_Counter;
    public TextMeshProUGUI m_Txt_HitRate;
    public TextMeshProUGUI m_Txt_Avoid;
    public TextMeshProUGUI m_Txt_Poison;
    public TextMeshProUGUI m_Txt_Sleep;
    public TextMeshProUGUI m_Txt_Stone;
    public TextMeshProUGUI m_Txt_Drunk;
    public TextMeshProUGUI m_Txt_Confusion;
    public TextMeshProUGUI m_Txt_Amnesia;
    public Com_PetAttrStatus m_Com_PetAttrStatus;

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnInit()
    {
        m_Tog_Select1.onValueChanged.AddListener((ison) =>
        {
            RefreshUi();
        });
        m_Tog_Select2.onValueChanged.AddListener((ison) =>
        {
            RefreshUi();
        });

        // Makes the base tab the default once both listeners are in place; SetData calls RefreshUi
        // again, so the visible group matches the toggles either way.
        m_Tog_Select1.IsOn = true;
    }

    /// <summary>
    /// 清理
    /// </summary>
    private void OnClear()
    {
        // The tween setters and completion callbacks write to the text fields. Killing them here,
        // before ClearGeneralObjects nulls those fields, keeps a running animation from touching
        // released widgets.
        if (tweener1 != null)
        {
            tweener1.Kill();
            tweener1 = null;
        }
        if (tweener2 != null)
        {
            tweener2.Kill();
            tweener2 = null;
        }
        if (tweener3 != null)
        {
            tweener3.Kill();
            tweener3 = null;
        }
        if (tweener4 != null)
        {
            tweener4.Kill();
            tweener4 = null;
        }
    }

    /// <summary>
    /// 获得资源相对路径
    /// </summary>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 初始化组件对象 By Object
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 初始化组件对象 By ReferenceCollector
    /// </summary>
    /// <param name="collector"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // Indices follow the prefab's ReferenceMap order. Each nested component gets its own new
        // instance initialized from an ExportUI slot, so ClearGeneralObjects must clear each of
        // them too.
        Object[] objects = collector.ReferenceMap;
        // {FieldCollectorAssign}
        m_Com_RefinementNumIcon = new Com_RefinementNumIcon();
        m_Com_RefinementNumIcon.InitGeneralObjects(objects[0] as ExportUI);
        m_Txt_Level = objects[1] as TextMeshProUGUI;
        m_Com_GreenBatEpx = new Com_GreenBatEpx();
        m_Com_GreenBatEpx.InitGeneralObjects(objects[2] as ExportUI);
        m_Com_RedBat = new Com_RedBat();
        m_Com_RedBat.InitGeneralObjects(objects[3] as ExportUI);
        m_Com_BlueBat = new Com_BlueBat();
        m_Com_BlueBat.InitGeneralObjects(objects[4] as ExportUI);
        m_Tog_Select1 = objects[5] as CustomToggle;
        m_Tog_Select2 = objects[6] as CustomToggle;
        m_Obj_Base = objects[7] as GameObject;
        m_Obj_BaseInfo = objects[8] as GameObject;
        m_Txt_Hp = objects[9] as TextMeshProUGUI;
        m_Txt_Mp = objects[10] as TextMeshProUGUI;
        m_Txt_AttackPower = objects[11] as TextMeshProUGUI;
        m_Txt_Vital = objects[12] as TextMeshProUGUI;
        m_Txt_DefencPower = objects[13] as TextMeshProUGUI;
        m_Txt_Atk = objects[14] as TextMeshProUGUI;
        m_Txt_Agility = objects[15] as TextMeshProUGUI;
        m_Txt_Def = objects[16] as TextMeshProUGUI;
        m_Txt_MagicPower = objects[17] as TextMeshProUGUI;
        m_Txt_Quick = objects[18] as TextMeshProUGUI;
        m_Txt_Recovety = objects[19] as TextMeshProUGUI;
        m_Txt_Magic = objects[20] as TextMeshProUGUI;
        m_Obj_Advanced = objects[21] as GameObject;
        m_Txt_Critical = objects[22] as TextMeshProUGUI;
        m_Txt_Counter = objects[23] as TextMeshProUGUI;
        m_Txt_HitRate = objects[24] as TextMeshProUGUI;
        m_Txt_Avoid = objects[25] as TextMeshProUGUI;
        m_Txt_Poison = objects[26] as TextMeshProUGUI;
        m_Txt_Sleep = objects[27] as TextMeshProUGUI;
        m_Txt_Stone = objects[28] as TextMeshProUGUI;
        m_Txt_Drunk = objects[29] as TextMeshProUGUI;
        m_Txt_Confusion = objects[30] as TextMeshProUGUI;
        m_Txt_Amnesia = objects[31] as TextMeshProUGUI;
        m_Com_PetAttrStatus = new Com_PetAttrStatus();
        m_Com_PetAttrStatus.InitGeneralObjects(objects[32] as ExportUI);
        OnInit();
    }

    /// <summary>
    /// 清理组件对象
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        // {FieldCollectorNull}
        m_Com_RefinementNumIcon.ClearGeneralObjects();
        m_Com_RefinementNumIcon = null;
        m_Txt_Level = null;
        m_Com_GreenBatEpx.ClearGeneralObjects();
        m_Com_GreenBatEpx = null;
        m_Com_RedBat.ClearGeneralObjects();
        m_Com_RedBat = null;
        m_Com_BlueBat.ClearGeneralObjects();
        m_Com_BlueBat = null;
        m_Tog_Select1 = null;
        m_Tog_Select2 = null;
        m_Obj_Base = null;
        m_Obj_BaseInfo = null;
        m_Txt_Hp = null;
        m_Txt_Mp = null;
        m_Txt_AttackPower = null;
        m_Txt_Vital = null;
        m_Txt_DefencPower = null;
        m_Txt_Atk = null;
        m_Txt_Agility = null;
        m_Txt_Def = null;
        m_Txt_MagicPower = null;
        m_Txt_Quick = null;
        m_Txt_Recovety = null;
        m_Txt_Magic = null;
        m_Obj_Advanced = null;
        m_Txt_Critical = null;
        m_Txt_Counter = null;
        m_Txt_HitRate = null;
        m_Txt_Avoid = null;
        m_Txt_Poison = null;
        m_Txt_Sleep = null;
        m_Txt_Stone = null;
        m_Txt_Drunk = null;
        m_Txt_Confusion = null;
        m_Txt_Amnesia = null;
        m_Com_PetAttrStatus.ClearGeneralObjects();
        m_Com_PetAttrStatus = null;
    }

    #endregion

    /// <summary>
    /// Hold the four counting animations started by SetMutationData, so the next call can pause
    /// them and OnClear can kill them.
    /// </summary>
    private Tweener tweener1;

    private Tweener tweener2;

    private Tweener tweener3;

    private Tweener tweener4;

    /// <summary>
    /// Shows the base group when the first toggle is on, otherwise the advanced group when the
    /// second is on; with neither on, both groups keep their current state.
    /// </summary>
    private void RefreshUi()
    {
        if (m_Tog_Select1.isOn)
        {
            m_Obj_BaseInfo.SetActive(true);
            m_Obj_Advanced.SetActive(false);
        }
        else if (m_Tog_Select2.isOn)
        {
            m_Obj_BaseInfo.SetActive(false);
            m_Obj_Advanced.SetActive(true);
        }
    }

    public void SetData(PetData info)
    {
        m_Txt_Level.text = info.data.Level.ToString() + "级";

        m_Com_GreenBatEpx.SetData(info.data.Exp, info.data.MaxExp);
        m_Com_RedBat.SetData(info.data.Hp, info.data.MaxHp);
        m_Com_BlueBat.SetData(info.data.Mp, info.data.MaxMp);

        // The five primary stats (Atk, Def, Quick, Vital, Magic) are shown divided by 100, e.g. an
        // Atk of 2500 reads 25. The paired power values and all advanced and resistance values are
        // shown as stored.
        m_Txt_Atk.text = (info.data.Atk / 100).ToString();
        m_Txt_AttackPower.text = info.data.AttackPower.ToString();
        m_Txt_Def.text = (info.data.Def / 100).ToString();
        m_Txt_DefencPower.text = info.data.DefencePower.ToString();
        m_Txt_Quick.text = (info.data.Quick / 100).ToString();
        m_Txt_Agility.text = info.data.Agility.ToString();
        m_Txt_Vital.text = (info.data.Vital / 100).ToString();
        m_Txt_Recovety.text = info.data.Recovery.ToString();
        m_Txt_Magic.text = (info.data.Magic / 100).ToString();
        m_Txt_MagicPower.text = info.data.MagicPower.ToString();

        m_Txt_Critical.text = info.data.ModCritical.ToString();
        m_Txt_Counter.text = info.data.ModCounter.ToString();
        m_Txt_HitRate.text = info.data.ModHitRate.ToString();
        m_Txt_Avoid.text = info.data.ModAvoid.ToString();
        m_Txt_Poison.text = info.data.Poison.ToString();
        m_Txt_Sleep.text = info.data.Sleep.ToString();
        m_Txt_Stone.text = info.data.Stone.ToString();
        m_Txt_Drunk.text = info.data.Drunk.ToString();
        m_Txt_Confusion.text = info.data.Confusion.ToString();
        m_Txt_Amnesia.text = info.data.Amnesia.ToString();

        // Resyncs the visible group with the toggles after the texts are written.
        RefreshUi();

        // The refinement icon takes the whole proto rather than single values.
        m_Com_RefinementNumIcon.SetData(info.data);
    }

    /// <summary>
    /// Rewrites only the base stats with bonus points and leaves the level, bars and advanced
    /// values alone. SetData writes the same texts without markup, so this must run after it or the
    /// bonus is lost.
    /// </summary>
    public void SetBpData(PetData data)
    {
        Proto_PetInfo a = data.data;
        // A positive bonus appends a green rich-text suffix: Atk 2500 with BpAtk 3 gives
        // "25<color=#0CB008>(+3)</color>", which TextMeshPro renders as 25 followed by a green
        // (+3). A zero or negative bonus shows the plain divided value, and the same pattern
        // repeats for Def, Quick, Vital and Magic.
        if (a.BpAtk > 0)
        {
            m_Txt_Atk.text = string.Format("{0}<color=#0CB008>(+{1})</color>", (a.Atk / 100), a.BpAtk);
        }
        else
        {
            m_Txt_Atk.text = (a.Atk / 100).ToString();
        }

        // Power values carry no bonus and are written unchanged.
        m_Txt_AttackPower.text = a.AttackPower.ToString();

        if (a.BpDef > 0)
        {
            m_Txt_Def.text = string.Format("{0}<color=#0CB008>(+{1})</color>", (a.Def / 100), a.BpDef);
        }
        else
        {
            m_Txt_Def.text = (a.Def / 100).ToString();
        }

        m_Txt_MagicPower.text = a.MagicPower.ToString();

        if (a.BpQuick > 0)
        {
            m_Txt_Quick.text = string.Format("{0}<color=#0CB008>(+{1})</color>", (a.Quick / 100), a.BpQuick);
        }
        else
        {
            m_Txt_Quick.text = (a.Quick / 100).ToString();
        }

        m_Txt_Agility.text = a.Agility.ToString();

        if (a.BpVital > 0)
        {
            m_Txt_Vital.text = string.Format("{0}<color=#0CB008>(+{1})</color>", (a.Vital / 100), a.BpVital);
        }
        else
        {
            m_Txt_Vital.text = (a.Vital / 100).ToString();
        }

        m_Txt_Recovety.text = a.Recovery.ToString();

        if (a.BpMagic > 0)
        {
            m_Txt_Magic.text = string.Format("{0}<color=#0CB008>(+{1})</color>", (a.Magic / 100), a.BpMagic);
        }
        else
        {
            m_Txt_Magic.text = (a.Magic / 100).ToString();
        }
    }

    /// <summary>
    /// Plays a short reveal on the four advanced rates and ends with the values carried in info.
    /// </summary>
    public void SetMutationData(Proto_SC_PetMutation info)
    {
        // An earlier animation is only paused, not killed, before its field is replaced by a new
        // tween below, so its completion callback does not overwrite the new values.
        if (tweener1 != null)
        {
            tweener1.Pause();
        }
        if (tweener2 != null)
        {
            tweener2.Pause();
        }
        if (tweener3 != null)
        {
            tweener3.Pause();
        }
        if (tweener4 != null)
        {
            tweener4.Pause();
        }

        // Selects the advanced tab for the animation.
        m_Tog_Select2.IsOn = true;
        m_Txt_Critical.text = "0";
        // Each text is reset to 0, and an int tween runs from 0 to 10 over 2 seconds with OutQuad
        // easing, writing every step into the text. The number therefore always counts to 10
        // whatever the real value; OnComplete then replaces it with the value from info, e.g.
        // Critical 37 counts 0 up to 10 and then shows 37.
        tweener1 = DOTween.To(() => { return 0; }, x => { m_Txt_Critical.text = x.ToString(); }, 10, 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            m_Txt_Critical.text = info.Critical.ToString();
        });

        m_Txt_Counter.text = "0";
        tweener2 = DOTween.To(() => { return 0; }, x => { m_Txt_Counter.text = x.ToString(); }, 10, 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            m_Txt_Counter.text = info.Counter.ToString();
        });

        m_Txt_HitRate.text = "0";
        tweener3 = DOTween.To(() => { return 0; }, x => { m_Txt_HitRate.text = x.ToString(); }, 10, 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            m_Txt_HitRate.text = info.Hitrate.ToString();
        });

        m_Txt_Avoid.text = "0";
        // The last of four identical count-ups; all four start together and finish at the same
        // moment.
        tweener4 = DOTween.To(() => { return 0; }, x => { m_Txt_Avoid.text = x.ToString(); }, 10, 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            m_Txt_Avoid.text = info.Avoid.ToString();
        });
    }
}
