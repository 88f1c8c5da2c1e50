/*
 * Drives one skill button. SetData stores the skill and a callback and shows the row only for a
 * tech marked Use. It paints the row red, with skillCanUse false, when the player's mp is below
 * the tech's Fp cost or Flg is false. A tap runs the callback with the stored skill, except in
 * battle when skillCanUse is false, where a tip is shown instead.
 */
using System;
using Hotfix;
using UnityEngine.UI;
using UnityEngine;
using Moli;
using UnityEngine.Events;
using TMPro;

public class Com_Tech : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_tech.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Select;
    public TextMeshProUGUI m_Txt_Name1;
    public TextMeshProUGUI m_Txt_Level;
    public TextMeshProUGUI m_Txt_Mp;
    
    private CustomButton m_Button;
    private MagicData m_Magic;
    private Proto_TechData m_TechInfo;
    private Action<MagicData, Proto_TechData> m_Callback;

    /// <summary>
    /// Written only by SetData when a tech is shown; a hidden row keeps the previous value.
    /// </summary>
    bool skillCanUse;

    private void OnInit()
    {
        // The button is taken from the collector's own GameObject, not from ReferenceMap.
        m_Button = collector.GetComponent<CustomButton>();
        m_Button.onClick.AddListener(OnClickBtn);
    }

    private void OnClear()
    {
        m_Magic = null;
        m_TechInfo = null;
        m_Button = null;
        m_Callback = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Img_Select = objs[0] as Image;
        m_Txt_Name1 = objs[1] as TextMeshProUGUI;
        m_Txt_Level = objs[2] as TextMeshProUGUI;
        m_Txt_Mp = objs[3] as TextMeshProUGUI;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();

        collector = null;
        m_Img_Select = null;
        m_Txt_Name1 = null;
        m_Txt_Level = null;
        m_Txt_Mp = null;
    }

    public void OnClickBtn()
    {
        // Outside battle the callback runs even for a red, unusable skill.
        if (!skillCanUse && BattleDataHolder.IsInBattle)
        {
            Manager<NotifyManager>.Instance.Tip("无法使用该技能");
            return; 
        }
        m_Callback?.Invoke(m_Magic, m_TechInfo);
    }

    public void SetData(string uid, MagicData magic, Proto_TechData tech, Action<MagicData, Proto_TechData> _callback)
    {
        m_TechInfo = tech;
        m_Magic = magic;
        m_Callback = _callback;

        if (tech != null && tech.Use)
        {
            var player = PlayerDataHolder.GetPlayerFromUid(uid);
            // For example, mp 20 against an Fp of 30 turns the row red.
            if (player.mp < tech.Fp || !tech.Flg)
            {
                m_Txt_Level.text = $"<color=#FF0013>Lv.{tech.Level}</color>";
                m_Txt_Name1.text = "<color=#FF0013>" + tech.Name + "</color>";
                m_Txt_Mp.text = $"<color=#FF0013>{tech.Fp}fp</color>";
                skillCanUse = false;
            }
            else
            {
                m_Txt_Level.text = $"Lv.{tech.Level}";
                m_Txt_Name1.text = tech.Name;
                m_Txt_Mp.text = $"{tech.Fp}fp";
                skillCanUse = true;
            }
            collector.gameObject.SetActive(true);
        }
        else
        {
            collector.gameObject.SetActive(false);
        }
    }
}
