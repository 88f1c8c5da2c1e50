/*
 * Shows one learnable skill: its name, icon, gold price, optional job text and description, plus a
 * go button. SetData stores the config and callback. The button listener, attached once during
 * initialisation, reads them at click time, so after each SetData it reports that config's Floor,
 * X and Y. Before SetData the callback is null, and the null-conditional call skips the arguments,
 * so a click does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_SkillLearnView: IUIGeneral
{
   
    public const string RESPATH = "assets/res/prefabs/ui/panels/com_skilllearnview.prefab";
    public ReferenceCollector collector;
    public Com_Skill m_Com_Skill;
    public TextMeshProUGUI m_Txt_SkillName;
    public TextMeshProUGUI m_Txt_Job;
    public Com_Money m_Com_Money;
    public TextMeshProUGUI m_Txt_SkillDescribe;
    public CustomButton m_Btn_Go;

    Action<int,int,int> action;
    cfg.Skill.StudySkillConfig config;
    private void OnInit()
    {
        // The lambda reads the fields at click time, so later SetData calls retarget it without
        // adding another listener.
        m_Btn_Go.onClick.AddListener(() =>
        {
            action?.Invoke(config.Floor, config.X, config.Y);
        });
    }

    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (ReferenceCollector != null)
        {       
            InitGeneralObjects(ReferenceCollector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var UObjects = collector.ReferenceMap;
        m_Com_Skill = new Com_Skill();
        // ReferenceMap order must be icon, name, job, money, description, then button, from slot 0
        // to slot 5.
        m_Com_Skill.InitGeneralObjects(UObjects[0] as ExportUI);
        m_Txt_SkillName = UObjects[1] as TextMeshProUGUI;
        m_Txt_Job = UObjects[2] as TextMeshProUGUI;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(UObjects[3] as ExportUI);
        m_Txt_SkillDescribe = UObjects[4] as TextMeshProUGUI;
        m_Btn_Go = UObjects[5] as CustomButton;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Com_Skill.ClearGeneralObjects();
        m_Com_Skill = null;
        m_Txt_SkillName = null;
        m_Txt_Job = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
        m_Txt_SkillDescribe = null;
        m_Btn_Go = null;
    }

    public void SetData(cfg.Skill.StudySkillConfig info, Action<int,int,int> callBack)
    {
        config = info;
        action = callBack;
        m_Txt_SkillName.text = info.Name;
        m_Com_Skill.SetSkillIcon(info.Icon.ToInt(0));
        m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, info.Price, true, "#008000");
        // A null or empty job clears the label, so a reused view does not keep the previous
        // skill's job text. A job of "A" is shown wrapped in brackets.
        if (string.IsNullOrEmpty(info.JobCorrdinate))
        {
            m_Txt_Job.text = "";
        }
        else
        {
            m_Txt_Job.text = "（"+info.JobCorrdinate+")";
        }
        // The message comes first, then the coordinate on the next line.
        string temp = info.Message + "\n" + info.Coordinate;
        m_Txt_SkillDescribe.text = temp;
    }
}
