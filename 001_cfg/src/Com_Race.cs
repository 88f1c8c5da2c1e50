/*
 * Shows a race's name and icon for a given tribe id and opens the race panel for that tribe on
 * click. SetData stores the tribe and looks up its name and icon name through PetManager; the
 * click handler reads the stored tribe, so SetData should run before the button is clicked.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 种族界面设置界面Hotfix
/// </summary>
public class Com_Race : IUIGeneral
{
    private CustomButton m_Button;
    private int m_Tribe;

    public ReferenceCollector collector;
    public Image m_Img_Race;
    public TextMeshProUGUI m_Txt_RaceName;

    private void OnClickRace()
    {
        // Opens the panel with the last tribe given to SetData, or 0 if SetData never ran.
        UIManager.GetUIPanel<RacePanel>().Open(1, m_Tribe);
    }


    public void SetData(int tribe)
    {
        m_Tribe = tribe;
        m_Txt_RaceName.text = Manager<PetManager>.Instance.GetTribe(tribe);
        string tribeIconName = Manager<PetManager>.Instance.GetTribeIconName(tribe);
        // The icon path is built from the tribe's icon name followed by "01".
        m_Img_Race.LoadSpriteFromProject($"assets/res/art/ui/atlastex/race/img_{tribeIconName}01.png");
    }

    private void OnInit()
    {
        // The button is taken from the collector itself; a collector without one would make
        // AddListener throw.
        m_Button = collector.GetComponent<CustomButton>();
        m_Button.onClick.AddListener(OnClickRace);
    }

    private void OnClear()
    {
        m_Button = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/com_race.prefab";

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
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Img_Race = referenceMap[0] as Image;
        m_Txt_RaceName = referenceMap[1] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Race = null;
        m_Txt_RaceName = null;
    }
}
