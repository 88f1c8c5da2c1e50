/*
 * Binds the three images of a download-button prefab (play, pause and a slid image) from collector
 * slots 0 to 2, and releases them on clear. The class holds no other state and defines no
 * behaviour beyond binding.
 */
using Hotfix.PB;
using Zalsabex.FSM;
using Moli;
using cfg.Item;
using UnityEngine;
using UnityEngine.UI;
using Zalsabex;
using TMPro;
	
	
	
	
public class Com_DownloadBtn : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/common/com_downloadbtn.prefab";
    public ReferenceCollector collector;

    public Image m_Img_Play;
public Image m_Img_Pause;
public Image m_Img_Slid;

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if(referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        var objs = collector.ReferenceMap;
        // The slots are read by position, so the prefab's reference order must stay play, pause,
        // slid; a slot that is not an Image leaves its field null.
        m_Img_Play = objs[0] as Image;
        m_Img_Pause = objs[1] as Image;
        m_Img_Slid = objs[2] as Image;

    }

    public void ClearGeneralObjects()
    {
        collector = null;
        m_Img_Play = null;
m_Img_Pause = null;
m_Img_Slid = null;

    }

}
