/*
 * Binds a single Image, the bright line, from a prefab's ReferenceCollector and releases it again;
 * RESPATH is the prefab path this binding belongs to.
 */
using UnityEngine;
using UnityEngine.UI;
public class Com_MonsterLine : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/monstersacrificepanel/com_monsterline.prefab";
    public ReferenceCollector collector;
    public Image m_Img_LineBright;
    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objs = collector.ReferenceMap;
        {
            // Slot 0 of the collector's map must hold an Image; otherwise the as-cast leaves the
            // field null.
            m_Img_LineBright = objs[0] as Image;
        }
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        {
            m_Img_LineBright = null;
        }
    }
}
