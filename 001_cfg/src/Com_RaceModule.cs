/*
 * Holds two images from a race-module prefab and switches which one is visible. InitGeneralObjects
 * binds the images through a ReferenceCollector, and ShowBright or ShowDark then turns one on and
 * the other off, so one of the init overloads must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Com_RaceModule : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/racepanel/com_racemodule.prefab";

    public ReferenceCollector collector;
	public Image m_Img_Bright;
	public Image m_Img_Dark;

    public string GetResPath() => RESPATH;

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            this.InitGeneralObjects(collector);
    }

    /// <summary>
    /// Reads ReferenceMap by position: slot 0 is the bright image and slot 1 is the dark one. An
    /// "as" cast yields null if a slot holds another type.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Img_Bright = objs[0] as Image;
        m_Img_Dark = objs[1] as Image;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Img_Bright = null;
        m_Img_Dark = null;
    }

    public void ShowDark() 
    {
        m_Img_Bright.gameObject.SetActive(false);
        m_Img_Dark.gameObject.SetActive(true);
    }

    public void ShowBright() 
    {
        m_Img_Bright.gameObject.SetActive(true);
        m_Img_Dark.gameObject.SetActive(false);
    }
}
