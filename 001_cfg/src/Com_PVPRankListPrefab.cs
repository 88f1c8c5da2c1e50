/*
 * Renders one row of the PVP growth power leaderboard. InitGeneralObjects maps six references by
 * index and builds a nested player head; OnInit then takes the CustomButton and Image on the row's
 * own root. SetData fills the row from a rank entry, or from a placeholder when the entry is null.
 * Clicking a filled row queries that player's character info and opens PlayerInfoPanel with the
 * reply. Because rows can be reused, SetData rewrites each visibility flag it touches on every
 * call.
 */
using System;
using LitSvrProto;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

/// <summary> 
/// 活动-PVP成长战力排行榜页签 右侧旗下每一条排行信息
/// assets/res/prefabs/ui/panels/activitypanel/com_pvpranklistprefab.prefab
/// 活动 
/// </summary> 
public class Com_PVPRankListPrefab : IUIGeneral 
{
	public const string RESPATH= "assets/res/prefabs/ui/panels/activitypanel/com_pvpranklistprefab.prefab";
	public ReferenceCollector collector;
	public Image m_Img_RankingImage;
	public Com_PlayerHead m_Com_PlayerHead;
	public TextMeshProUGUI m_Txt_OneText;
	public TextMeshProUGUI m_Txt_Name;
	public TextMeshProUGUI m_Txt_Job;
	public TextMeshProUGUI m_Txt_FourText;	
    private CustomButton button;
    private Image img;

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnInit()
    {
        // The click target is the row's root object, not one of the referenced children.
        button = collector.GetComponent<CustomButton>();
        img = collector.GetComponent<Image>();
    }

    /// <summary>
    /// 清理
    /// </summary>
    private void OnClear()
    {
        button = null;
    }

    /// <summary>
    /// 获取预制体路径
    /// </summary>
    public string GetResPath()
    {
		return RESPATH;
    }

    /// <summary> 初始化UI物体 </summary>
    public void InitGeneralObjects(GameObject collectorObj) 
	{
		ReferenceCollector go = collectorObj.GetComponent<ReferenceCollector>();
		if (go != null)
		{
			InitGeneralObjects(go);
		}
	}

	/// <summary> 初始化UI物体  </summary>
	public void InitGeneralObjects(ReferenceCollector collector) 
	{
		this.collector = collector;
		UnityEngine.Object[] objs = collector.ReferenceMap;
		m_Img_RankingImage = objs[0] as Image;
		this.m_Com_PlayerHead = new Com_PlayerHead();
		this.m_Com_PlayerHead.InitGeneralObjects(objs[1] as ExportUI);
		m_Txt_OneText = objs[2] as TextMeshProUGUI;
		m_Txt_Name = objs[3] as TextMeshProUGUI;
		m_Txt_Job = objs[4] as TextMeshProUGUI;
		m_Txt_FourText = objs[5] as TextMeshProUGUI;
        this.OnInit();
	}
	/// <summary> 清理 </summary>
	public void ClearGeneralObjects()
	{
        this.OnClear();
		this.collector = null;
		this.m_Img_RankingImage = null;
		this.m_Com_PlayerHead.ClearGeneralObjects();
		this.m_Com_PlayerHead = null;
		this.m_Txt_OneText = null;
		this.m_Txt_Name = null;
		this.m_Txt_Job = null;
		this.m_Txt_FourText = null;
	}

    /// <summary> 
    /// 数据
    /// </summary> 
    public void SetData(Proto_RankInfo info, int rIndex)
    {
        // Null info means the player has no place: the head, name and job are hidden, and "暂无排名"
        // and a score of 0 are shown instead. A ranked entry turns them visible again when the row
        // is reused.
        if (info != null)
        {
            // Clearing first stops a reused row from querying the player it showed before.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                PlayerDataHolder.initQueryCharacterInfo(info.Cdkey, null, OnClickItemCallBack);
            });

            // Ranks 1–3 show a medal sprite (img_no1 to img_no3); rank 4 and above show the number
            // as text, so rIndex 7 shows "7".
            m_Img_RankingImage.gameObject.SetActive(rIndex <= 3);
            m_Txt_OneText.gameObject.SetActive(rIndex > 3);
            if (rIndex <= 3)
            {
                m_Img_RankingImage.LoadSpriteFromProject("assets/res/art/ui/atlastex/Leaderboard/img_no" + rIndex + ".png");
            }
            else
            {
                m_Txt_OneText.text = rIndex.ToString();
            }
            m_Com_PlayerHead.collector.gameObject.SetActive(true);
            m_Txt_Name.gameObject.SetActive(true);
            m_Txt_Job.gameObject.SetActive(true);
            // GraNo is passed to SetHead minus 2.
            m_Com_PlayerHead.SetHead(info.GraNo - 2);
            m_Com_PlayerHead.m_Txt_Level.text = info.Level.ToString();
            m_Txt_Name.text = info.Name;
            m_Txt_Job.text = info.Job;
            m_Txt_FourText.text = info.Score.ToString();
        }
        else
        {
            m_Img_RankingImage.gameObject.SetActive(false);
            m_Com_PlayerHead.collector.gameObject.SetActive(false);

            // The rank text is reused for the placeholder, so it is turned on while the medal,
            // head, name and job are hidden.
            m_Txt_OneText.text = "暂无排名";
            m_Txt_OneText.gameObject.SetActive(true);

            m_Txt_Name.gameObject.SetActive(false);
            m_Txt_Job.gameObject.SetActive(false);

            m_Txt_FourText.text = "0";
        }

    } 
    /// <summary> 
    /// 预制体点击回调
    /// </summary> 
    private void OnClickItemCallBack(Proto_PlayerInfo info) 
    {
        // Runs as the completion callback of initQueryCharacterInfo and receives the queried
        // player's info.
        PlayerInfoData _data = new PlayerInfoData();
        _data.info = info;
        _data.ismid = true;
        UIManager.GetUIPanel<PlayerInfoPanel>().Open(_data);
    }
}
