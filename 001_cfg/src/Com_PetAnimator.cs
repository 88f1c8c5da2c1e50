/*
 * Wraps a pet display prefab holding a halo image and a nested character display widget, which
 * InitGeneralObjects builds. ToCharacterDisplayer passes that widget on as a UICharacterUINodes.
 * It must therefore be called after initialisation and before ClearGeneralObjects nulls the
 * widget.
 */
using UnityEngine;
using UnityEngine.UI;


public class Com_PetAnimator : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_petanimator.prefab";
    public ReferenceCollector collector;
    public Image m_Img_Halo;
    public Com_UICharacterDisplay m_Com_UICharacterDisplay;

    public UICharacterUINodes ToCharacterDisplayer()
    {
        return new UICharacterUINodes()
        {
            uiCharacterDisplay = m_Com_UICharacterDisplay,
        };
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var c = collectorObj.GetComponent<ReferenceCollector>();
        if (c != null)
        {
            InitGeneralObjects(c);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var materialDic = collector.ReferenceMap;
        m_Img_Halo = materialDic[0] as UnityEngine.UI.Image;
        m_Com_UICharacterDisplay = new Com_UICharacterDisplay();
        // Index 1 is a nested exported prefab, so a new child widget is created here and
        // initialised from it.
        m_Com_UICharacterDisplay.InitGeneralObjects(materialDic[1] as ExportUI);
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Img_Halo = null;
        m_Com_UICharacterDisplay.ClearGeneralObjects();
        m_Com_UICharacterDisplay = null;
    }

}
