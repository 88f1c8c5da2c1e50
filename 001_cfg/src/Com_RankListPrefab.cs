/*
 * Fills one row of a leaderboard list: a rank shown as a medal image or as plain text, plus three
 * text columns set through write-only properties. The row's button comes from the collector's
 * root; the text and image widgets come from its reference map in a fixed order.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 排行榜悬赏任务的LIST容器Hotfix  
/// </summary>
public class Com_RankListPrefab : IUIGeneral
{
    public CustomButton Button;

    public ReferenceCollector collector;
    public Image m_Img_RankingImage;
    public TextMeshProUGUI m_Txt_OneText;
    public TextMeshProUGUI m_Txt_TwoText;
    public TextMeshProUGUI m_Txt_ThreeText;
    public TextMeshProUGUI m_Txt_FourText;

    /// <summary>
    /// Write-only; the value goes to the second text slot.
    /// </summary>
    public string Name
    {
        set { m_Txt_TwoText.text = value; }
    }

    public void SetEffectByRanking(int index)
    {
        // Ranks up to 3 show the image and hide the number text; higher ranks do the reverse. For
        // example, rank 2 loads "img_no2.png" and rank 7 shows "7". Zero and negative values also
        // take the image branch.
        m_Img_RankingImage.gameObject.SetActive(index <= 3);
        m_Txt_OneText.gameObject.SetActive(index > 3);
        if (index <= 3)
            m_Img_RankingImage.LoadSpriteFromProject(String.Format(
                "assets/res/art/ui/atlastex/Leaderboard/img_no{0}.png",index));
        else
            m_Txt_OneText.text = index.ToString();
    }

    /// <summary>
    /// Write-only; fills the third text slot.
    /// </summary>
    public string CustonText1
    {
        set { m_Txt_ThreeText.text = value; }
    }

    /// <summary>
    /// Write-only; fills the fourth text slot.
    /// </summary>
    public string CustonText2
    {
        set { m_Txt_FourText.text = value; }
    }

    private void OnInit()
    {
        Button = collector.GetComponent<CustomButton>();
    }

    private void OnClear()
    {
        Button = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/panels/leaderboardpanel/com_ranklistprefab.prefab";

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
        m_Img_RankingImage = referenceMap[0] as Image;
        m_Txt_OneText = referenceMap[1] as TextMeshProUGUI;
        m_Txt_TwoText = referenceMap[2] as TextMeshProUGUI;
        m_Txt_ThreeText = referenceMap[3] as TextMeshProUGUI;
        m_Txt_FourText = referenceMap[4] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_RankingImage = null;
        m_Txt_OneText = null;
        m_Txt_TwoText = null;
        m_Txt_ThreeText = null;
        m_Txt_FourText = null;
    }
}
