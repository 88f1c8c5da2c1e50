/*
 * A board point on the monster sacrifice panel. InitGeneralObjects binds four widgets from a
 * ReferenceCollector and then creates the line data through OnInit. After that, InitLine must be
 * called with the shared line array to record which connecting lines touch this point and the fill
 * origin each should use. SetLineData then drives those lines' fill amounts, and CheceLine reports
 * whether none of them is empty. ClearGeneralObjects drops all references and leaves the line data
 * null, so the line methods need a fresh InitGeneralObjects before further use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Com_MonsterPoint : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/monstersacrificepanel/com_monsterpoint.prefab";
    ///<summary>
    /// UI参考者
    ///</summary>
    public ReferenceCollector collector;
    ///<summary>
    /// 按钮
    ///</summary>
    public CustomButton m_Btn_PetHead;
    ///<summary>
    /// 一般
    ///</summary>
    public Image m_Img_BgNomal;
    ///<summary>
    /// 高亮
    ///</summary>
    public Image m_Img_BgGold;
    ///<summary>
    /// 头像图
    ///</summary>
    public Image m_Img_PetHead;

    /// <summary>
    /// Two parallel lists: lineData[i] is filled using originSide[i], so both must grow together,
    /// as InitLine does, for SetLineData's indexing to stay aligned.
    /// </summary>
    private MonsterSacrificeLineData m_lineData;
    private string m_Uid = null;

    /// <summary>
    /// Runs only at the end of InitGeneralObjects(ReferenceCollector), so calling InitLine before
    /// binding would dereference a null m_lineData.
    /// </summary>
    private void OnInit()
    {
        m_lineData = new MonsterSacrificeLineData();
    }

    /// <summary>
    /// Empties both lists before dropping them; after this, InitLine, SetLineData and CheceLine
    /// throw until OnInit runs again.
    /// </summary>
    private void OnClear()
    {
        m_lineData.lineData.Clear();
        m_lineData.originSide.Clear();
        m_lineData = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// When the object has no ReferenceCollector, nothing is bound and OnInit does not run, so
    /// m_lineData stays as it was.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tmpRC = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpRC != null)
        {
            this.InitGeneralObjects(tmpRC);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // The slot order is fixed: 0 button, 1 normal background, 2 gold background, 3 head image;
        // a slot of another type yields null through the as cast.
        var objArr = collector.ReferenceMap;
        m_Btn_PetHead = objArr[0] as CustomButton;
        m_Img_BgNomal = objArr[1] as Image;
        m_Img_BgGold = objArr[2] as Image;
        m_Img_PetHead = objArr[3] as Image;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
        m_Btn_PetHead = null;
        m_Img_BgNomal = null;
        m_Img_BgGold = null;
        m_Img_PetHead = null;
    }

    public void InitLine(Com_MonsterLine[] lineArry,int pointIndex)
    {
        switch (pointIndex)
        {
            case 0:
                m_lineData.lineData.Add(lineArry[0]);
                m_lineData.originSide.Add(0);
                break;
            case 1:
                m_lineData.lineData.Add(lineArry[0]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[1]);
                m_lineData.originSide.Add(0);
                break;
            case 2:
                m_lineData.lineData.Add(lineArry[1]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[2]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[3]);
                m_lineData.originSide.Add(0);
                break;
            case 3:
                m_lineData.lineData.Add(lineArry[3]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[6]);
                m_lineData.originSide.Add(0);
                break;
            case 4:
                m_lineData.lineData.Add(lineArry[2]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[4]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[5]);
                m_lineData.originSide.Add(0);
                break;
            case 5:
                m_lineData.lineData.Add(lineArry[5]);
                m_lineData.originSide.Add(1);
                break;
            case 6:
                m_lineData.lineData.Add(lineArry[4]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[6]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[7]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[8]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[9]);
                m_lineData.originSide.Add(0);
                break;
            case 7:
                m_lineData.lineData.Add(lineArry[7]);
                m_lineData.originSide.Add(1);
                break;
            case 8:
                m_lineData.lineData.Add(lineArry[8]);
                m_lineData.originSide.Add(1);
                break;
            case 9:
                m_lineData.lineData.Add(lineArry[9]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[10]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[11]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[15]);
                m_lineData.originSide.Add(0);
                break;
            case 10:
                m_lineData.lineData.Add(lineArry[10]);
                m_lineData.originSide.Add(1);
                break;
            case 11:
                m_lineData.lineData.Add(lineArry[15]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[16]);
                m_lineData.originSide.Add(0);
                break;
            case 12:
                m_lineData.lineData.Add(lineArry[11]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[12]);
                m_lineData.originSide.Add(0);
                m_lineData.lineData.Add(lineArry[13]);
                m_lineData.originSide.Add(0);
                break;
            case 13:
                m_lineData.lineData.Add(lineArry[13]);
                m_lineData.originSide.Add(1);
                break;
            case 14:
                m_lineData.lineData.Add(lineArry[12]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[14]);
                m_lineData.originSide.Add(0);
                break;
            case 15:
                m_lineData.lineData.Add(lineArry[14]);
                m_lineData.originSide.Add(1);
                break;
            case 16:
                m_lineData.lineData.Add(lineArry[16]);
                m_lineData.originSide.Add(1);
                m_lineData.lineData.Add(lineArry[17]);
                m_lineData.originSide.Add(0);
                break;
            case 17:
                m_lineData.lineData.Add(lineArry[17]);
                m_lineData.originSide.Add(1);
                break;
        }
    }

    /// <summary>
    /// true shows only the gold background, and false shows only the normal one.
    /// </summary>
    public void SetPointData(bool actived)
    {
        if (actived)
        {
            m_Img_BgNomal.gameObject.SetActive(false);
            m_Img_BgGold.gameObject.SetActive(true);
        }
        else
        {
            m_Img_BgNomal.gameObject.SetActive(true);
            m_Img_BgGold.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Icon lookup and assignment are left entirely to the resource manager.
    /// </summary>
    public void SetPetHead(uint headId)
    {
        Manager<ResourceManagerHotfix>.Instance.SetPetHeadIcon(m_Img_PetHead, headId);
    }

    /// <summary>
    /// Counts lines whose fill is exactly 0 and returns true only if there are none, so a point
    /// with no lines also returns true. For example, fills 0.3 and 1 give true, while fills 0 and 1
    /// give false.
    /// </summary>
    public bool CheceLine()
    {
        var lines = m_lineData.lineData;
        int cnt = 0;
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i].m_Img_LineBright.fillAmount == 0f)
            {
                cnt++;
            }
        }
        if (cnt <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Lines already at exactly full fill are skipped, so a completed line never shrinks. For
    /// example, data 0.5 on fills 1 and 0.2 leaves the first at 1 and sets the second to 0.5.
    /// </summary>
    public void SetLineData(float data, bool forceSet = false)
    {
        var lines = m_lineData.lineData;
        var sides = m_lineData.originSide;
        for (int i = 0; i < lines.Count; i++)
        {
            if (forceSet)
            {
                // With forceSet, fillOrigin is left untouched, so the line keeps whatever origin
                // an earlier call set, possibly from the other point that shares it.
                if (lines[i].m_Img_LineBright.fillAmount != 1f)
                {
                    lines[i].m_Img_LineBright.fillAmount = data;
                }
            }
            else
            {
                if (lines[i].m_Img_LineBright.fillAmount != 1f)
                {
                    // Sets the origin before the amount, so the fill grows from the end recorded
                    // for this point in InitLine.
                    lines[i].m_Img_LineBright.fillOrigin = sides[i];
                    lines[i].m_Img_LineBright.fillAmount = data;
                }
            }
        }
    }
}
