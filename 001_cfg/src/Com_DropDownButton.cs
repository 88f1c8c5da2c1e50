/*
 * Drives a toggle header button: SetData sets its label, its red-dot badge and its click callback.
 * Each click runs that callback and then flips the two arrow images. OnInit hooks Click onto the
 * Button on the collector's own GameObject, and OnClear removes that listener and drops the
 * callback.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using System;

public class Com_DropDownButton : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/com_dropdownbutton.prefab";
	public ReferenceCollector collector;
	public TextMeshProUGUI m_Txt_Text;
	public Image m_Img_Up;
	public Image m_Img_Drop;
	public Image m_Img_redDot;

	public Button button;
    /// <summary>
    /// Callback supplied by SetData; when it is null, a click only flips the arrows.
    /// </summary>
    Action action;
    private void OnInit()
    {
        // Needs a Button on the same GameObject as the ReferenceCollector.
        button = collector.gameObject.GetComponent<Button>();
        button.onClick.AddListener(Click);
    }
    private void OnClear()
    {
        if (button != null)
            button.onClick.RemoveListener(Click);
        action = null;
    }
    public string GetResPath()
	{
		return RESPATH;
	}
    #region Auto Code

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector rc = collectorObj.GetComponent<ReferenceCollector>();
        if (rc != null)
            InitGeneralObjects(rc);
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Txt_Text = objs[0] as TextMeshProUGUI;
        m_Img_Up = objs[1] as Image;
        m_Img_Drop = objs[2] as Image;
        m_Img_redDot = objs[3] as Image;

            OnInit();

            }
            public void ClearGeneralObjects()
            {
                OnClear();
                this.collector = null;
                m_Txt_Text = null;
        m_Img_Up = null;
        m_Img_Drop = null;
        m_Img_redDot = null;
            }
    #endregion
    
    /// <summary>
    /// The callback runs before the arrows flip.
    /// </summary>
    void Click()
    {
        action?.Invoke();
        RefreshArrow();
    }
    public void RefreshArrow()
    {
        // Each image toggles independently, so the pair stay opposite only if they start opposite.
        m_Img_Up.gameObject.SetActive(!m_Img_Up.gameObject.activeSelf);
        m_Img_Drop.gameObject.SetActive(!m_Img_Drop.gameObject.activeSelf);
    }
    public void SetData(string name,bool showRedDot = false,Action _action = null)
    {
        m_Txt_Text.text = name;
        m_Img_redDot.gameObject.SetActive(showRedDot);
        action = _action;
    }
   
}
