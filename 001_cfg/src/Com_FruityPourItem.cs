/// <summary>
/// A counter button for one fruit config. Each click raises a two-digit count from 00 up to a cap
/// of 99 and plays a sound chosen by the config Id, while the image shows that Id's icon. SetData
/// must run before the first click, since the click handler reads m_data.Id. Every click, including
/// those at the cap, also stops the sound whose id was last passed to SetPlaySEID. ClearCount
/// resets the count to 00.
/// </summary>
public class Com_FruityPourItem : IUIGeneral
{
    #region 模板方法

    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_fruitypouritem.prefab";

    /// <summary>
    /// 检查面板
    /// </summary>
    public ReferenceCollector collector;

    #region ExportFields

    public TMPro.TextMeshProUGUI m_Txt_Num;
    public CustomButton m_Btn_Pour;
    public UnityEngine.UI.Image m_Img_FruityPour;
    #endregion

    /// <summary>
    /// Set by SetData; its Id selects both the icon and the click sound.
    /// </summary>
    public cfg.Active.FruityBoxFruityConfig m_data;

    /// <summary>
    /// Click count, kept within 0..99 and always shown with D2 formatting, so 7 displays as 07.
    /// </summary>
    public int m_Count;

    /// <summary>
    /// Sound id stopped on each click. It stays 0 until SetPlaySEID is called.
    /// </summary>
    private int playSEId;

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void OnInit()
    {
        m_Count = 0;
        m_Txt_Num.text = m_Count.ToString("D2");
        // The listener is added here, once for each InitGeneralObjects call.
        m_Btn_Pour.onClick.AddListener(OnClickPourCallback);
    }

    /// <summary>
    /// 数据清理
    /// </summary>
    private void OnClear()
    {

    }

    /// <summary>
    /// 路径
    /// </summary>
    /// <returns></returns>
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    /// <summary>
    /// 初始化自身对象
    /// </summary>
    /// <param name="collectorObj"></param>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] objects = collector.ReferenceMap;

        // ReferenceMap order must match the prefab: 0 text, 1 button, 2 image.
        this.m_Txt_Num = (objects[0] as TMPro.TextMeshProUGUI);
        this.m_Btn_Pour = (objects[1] as CustomButton);
        this.m_Img_FruityPour = (objects[2] as UnityEngine.UI.Image);
        OnInit();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;

        this.m_Txt_Num = null;
        this.m_Btn_Pour = null;
        this.m_Img_FruityPour = null;
    }

    #endregion

    public void SetData(cfg.Active.FruityBoxFruityConfig data)
    {
        m_data = data;
        m_Img_FruityPour.LoadSpriteFromProject(GetIconPath(data.Id));
    }

    /// <summary>
    /// Matches on the config Id string; any Id not listed keeps the default path.
    /// </summary>
    private string GetIconPath(string key)
    {
        string path = "assets/res/art/ui/atlastex/FruityBox/img_lingdang.png";
        switch (key)
        {
            case "苹果":
                path = "assets/res/art/ui/atlastex/FruityBox/img_oingguo.png";
                break;
            case "橙子":
                path = "assets/res/art/ui/atlastex/FruityBox/img_juzi.png";
                break;
            case "柠檬":
                path = "assets/res/art/ui/atlastex/FruityBox/img_ningmeng.png";
                break;
            case "铃铛":
                path = "assets/res/art/ui/atlastex/FruityBox/img_lingdang.png";
                break;
            case "西瓜":
                path = "assets/res/art/ui/atlastex/FruityBox/img_xigua.png";
                break;
            case "双星":
                path = "assets/res/art/ui/atlastex/FruityBox/img_xingxing.png";
                break;
            case "双七":
                path = "assets/res/art/ui/atlastex/FruityBox/img_qiqiqi.png";
                break;
            case "BAR":
                path = "assets/res/art/ui/atlastex/FruityBox/img_rarrar.png";
                break;
        }
        return path;
    }

    private void OnClickPourCallback()
    {
        // At 99 the count is pinned and no sound plays, so a 100th click still shows 99.
        if (m_Count < 99)
        {
            m_Count++;
            m_Txt_Num.text = m_Count.ToString("D2");
            //播个音效
            Singleton<AudioUtil>.Instance.PlaySE(GetPlaySEPath(m_data.Id));
        }
        else
        {
            m_Count = 99;
            m_Txt_Num.text = m_Count.ToString("D2");
        }
        // Runs after every click, following any new sound, and stops the sound registered through
        // SetPlaySEID.
        Singleton<AudioUtil>.Instance.StopSE(playSEId);
    }
    public void SetPlaySEID(int id)
    {
        playSEId = id;
    }
    /// <summary>
    /// Returns a sound id for PlaySE rather than a path. Unlisted keys fall back to the same id as
    /// the first case.
    /// </summary>
    private int GetPlaySEPath(string key)
    {
        int id = 484;
        switch (key)
        {
            case "苹果":
                id = 484;
                break;
            case "橙子":
                id = 488;
                break;
            case "柠檬":
                id = 487;
                break;
            case "铃铛":
                id = 486;
                break;
            case "西瓜":
                id = 491;
                break;
            case "双星":
                id = 490;
                break;
            case "双七":
                id = 489;
                break;
            case "BAR":
                id = 485;
                break;
        }
        return id;
    }

    public void ClearCount()
    {
        m_Count = 0;
        m_Txt_Num.text = m_Count.ToString("D2");
    }
}
