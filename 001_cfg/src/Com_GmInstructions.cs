/*
 * Shows one GM command and turns a click into its command line. InitGeneralObjects takes the two
 * texts by ReferenceMap position and hooks OnClick to the button on the collector's own
 * GameObject. SetData needs those texts bound first; it fills them and keeps the config and
 * callback for the click.
 */
using System;
using System.Text;
using cfg.Gm;
using TMPro;
using UnityEngine;

/// <summary>
/// A GM command entry: shows the command's name and memo; a click reports the command and its
/// template ("command arg1 arg2 ...") for the input box.
/// </summary>
public class Com_GmInstructions : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/gm/com_gminstructions.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Memo;

    private CustomButton m_Button;
    private GmCommandConfig m_Config;
    private Action<GmCommandConfig, string> m_Callback;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] refs = collector.ReferenceMap;
        m_Txt_Name = refs[0] as TextMeshProUGUI;
        m_Txt_Memo = refs[1] as TextMeshProUGUI;
        m_Button = collector.GetComponent<CustomButton>();
        m_Button.onClick.AddListener(OnClick);
    }

    public void ClearGeneralObjects()
    {
        // The button stays null when no ReferenceCollector was found on the object, hence the null
        // check.
        m_Button?.onClick.RemoveAllListeners();
        m_Button = null;
        m_Callback = null;
        m_Config = null;
        collector = null;
        m_Txt_Name = null;
        m_Txt_Memo = null;
    }

    public void SetData(GmCommandConfig config, Action<GmCommandConfig, string> callback)
    {
        m_Config = config;
        m_Callback = callback;
        m_Txt_Name.text = config.Name;
        m_Txt_Memo.text = config.Memo;
    }

    private void OnClick()
    {
        // A click before SetData, or after ClearGeneralObjects, sends nothing.
        if (m_Config == null)
        {
            return;
        }
        StringBuilder code = new StringBuilder(m_Config.Command);
        foreach (string arg in new[] { m_Config.Arg1, m_Config.Arg2, m_Config.Arg3, m_Config.Arg4, m_Config.Arg5 })
        {
            // Empty args are skipped and leave no gap, so Command "tp" with Arg1 "10", Arg2 "" and
            // Arg3 "20" gives "tp 10 20".
            if (!string.IsNullOrEmpty(arg))
            {
                code.Append(' ').Append(arg);
            }
        }
        // With no callback set, the click only builds the string.
        m_Callback?.Invoke(m_Config, code.ToString());
    }
}
