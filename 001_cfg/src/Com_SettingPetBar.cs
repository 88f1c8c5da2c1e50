/*
 * Slider row that shows its integer value as text, or an image instead when the value is zero.
 * OnInit hooks the slider, so dragging and SetData go through the same display logic.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Moli;
using Hotfix_Moli_AutoGen;
using TMPro;

public class Com_SettingPetBar : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petmainpanel/com_settingpetbar.prefab";
    public ReferenceCollector collector;
	public TMPro.TextMeshProUGUI m_Txt_Value;
	public UnityEngine.UI.Image m_Img_Bao;
	public UnityEngine.UI.Slider m_USld_SettingBar;

    //Code Gen Start

	private void OnInit()
    {
    	    m_USld_SettingBar.onValueChanged.AddListener(OnChangedSetting);
    }

    private void OnClear()
    {

    }

    #region 外部接口

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var com = collectorObj.GetComponent<ReferenceCollector>();
        if (com != null)
        {
            InitGeneralObjects(com);
        }
    }

	public void InitGeneralObjects(ReferenceCollector collector)
	{
		this.collector = collector;

		var objs = collector.ReferenceMap;
		this.m_Txt_Value = objs[0] as TMPro.TextMeshProUGUI;
		this.m_Img_Bao = objs[1] as UnityEngine.UI.Image;
		this.m_USld_SettingBar = objs[2] as UnityEngine.UI.Slider;

        OnInit();
	}

    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;
		this.m_Txt_Value = null;
		this.m_Img_Bao = null;
		this.m_USld_SettingBar = null;
    }

    #endregion

    /// <summary>
    /// The cast truncates toward zero, so 2.7 shows 2, and any value between −1 and 1 counts as
    /// zero and shows the image.
    /// </summary>
    private void OnChangedSetting(float value)
    {
        int val = (int)value;
        m_Img_Bao.gameObject.SetActive(val == 0);
        m_Txt_Value.gameObject.SetActive(val != 0);
        m_Txt_Value.text = val.ToString();
    }

    public void SetData(int value)
    {
        // Unity's Slider does not raise onValueChanged when the value is unchanged, so the handler
        // is called directly. It receives the raw argument, not the slider's clamped value.
        m_USld_SettingBar.value = value;
        OnChangedSetting(value);
    }
}
