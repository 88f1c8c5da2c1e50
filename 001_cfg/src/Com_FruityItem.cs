/*
 * Drives one cell of a slot-style board. SetData stores a layout config and picks one of two
 * layouts, a full-size icon or a small icon with a multiplier label, and chooses the icon path
 * from the config key. InitGeneralObjects binds the prefab references by position, then builds a
 * paused, endlessly looping highlight tween. SetResultValue starts or stops that flash; while it
 * runs, SetHighLight and SetHighLightAlpha are ignored so outside updates cannot override it.
 * ClearGeneralObjects kills the tween and drops every reference.
 */
using DG.Tweening;

public class Com_FruityItem : IUIGeneral
{
    #region 模板方法

    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_fruityitem.prefab";

    /// <summary>
    /// 检查面板
    /// </summary>
    public ReferenceCollector collector;

    #region ExportFields

    public UnityEngine.UI.Image m_Img_HighLight;
    public UnityEngine.UI.Image m_Img_Icon;
    public UnityEngine.GameObject m_Obj_More;
    public UnityEngine.UI.Image m_Img_SmallIcon;
    public TMPro.TextMeshProUGUI m_Txt_Num;
    #endregion

    private cfg.Active.FruityBoxLayoutConfig m_info;

    /// <summary>
    /// True while the cell shows a result. It gates both highlight setters and is reset to false on
    /// each init.
    /// </summary>
    private bool m_isResult;

    /// <summary>
    /// The looping highlight flash is built once in OnInit. It is played and paused rather than
    /// rebuilt, and killed in OnClear.
    /// </summary>
    private DG.Tweening.Sequence m_sequence;

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void OnInit()
    {
        m_isResult = false;
        SetDoTween();
    }

    /// <summary>
    /// 数据清理
    /// </summary>
    private void OnClear()
    {
        if (m_info != null)
        {
            m_info = null;
        }

        // Kill(false) stops the sequence without jumping it to its end state.
        m_sequence.Kill(false);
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
        // Positions in ReferenceMap must match the prefab's export order: 0 highlight, 1 icon, 2
        // the small-icon group, 3 small icon, 4 count text.
        UnityEngine.Object[] objects = collector.ReferenceMap;

        this.m_Img_HighLight = (objects[0] as UnityEngine.UI.Image);
        this.m_Img_Icon = (objects[1] as UnityEngine.UI.Image);
        this.m_Obj_More = (objects[2] as UnityEngine.GameObject);
        this.m_Img_SmallIcon = (objects[3] as UnityEngine.UI.Image);
        this.m_Txt_Num = (objects[4] as TMPro.TextMeshProUGUI);
        // OnInit runs last because SetDoTween tweens m_Img_HighLight, which must already be
        // assigned.
        OnInit();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();

        this.collector = null;

        this.m_Img_HighLight = null;
        this.m_Img_Icon = null;
        this.m_Obj_More = null;
        this.m_Img_SmallIcon = null;
        this.m_Txt_Num = null;
    }

    #endregion

    public void SetData(cfg.Active.FruityBoxLayoutConfig info)
    {
        m_info = info;
        SetItemIcon();
    }

    /// <summary>
    /// Odds picks the layout, and the rule is inverted for BAR. BAR at Odds 1 shows the small icon
    /// with ×50, and at Odds 2 the full icon. Any other key at Odds 1 shows the full icon, and at
    /// Odds 2 the small icon with ×2. Any other Odds value, or a null config, leaves the cell
    /// unchanged.
    /// </summary>
    private void SetItemIcon()
    {
        if (m_info != null)
        {
            if (m_info.Key == "BAR")
            {
                if (m_info.Odds == 1)
                {
                    m_Img_Icon.gameObject.SetActive(false);
                    m_Obj_More.SetActive(true);
                    m_Img_SmallIcon.LoadSpriteFromProject(GetIconPath(m_info.Key));
                    m_Txt_Num.text = "×50";
                }
                else if (m_info.Odds == 2)
                {
                    m_Img_Icon.gameObject.SetActive(true);
                    m_Obj_More.SetActive(false);
                    m_Img_Icon.LoadSpriteFromProject(GetIconPath(m_info.Key));
                }
            }
            else
            {
                if (m_info.Odds == 1)
                {
                    m_Img_Icon.gameObject.SetActive(true);
                    m_Obj_More.SetActive(false);
                    m_Img_Icon.LoadSpriteFromProject(GetIconPath(m_info.Key));
                }
                else if (m_info.Odds == 2)
                {
                    m_Img_Icon.gameObject.SetActive(false);
                    m_Obj_More.SetActive(true);
                    m_Img_SmallIcon.LoadSpriteFromProject(GetIconPath(m_info.Key));
                    m_Txt_Num.text = "×2";
                }
            }
        }
    }

    /// <summary>
    /// Unknown keys keep the default path. BAR and lucky also read m_info, so a config must have
    /// been stored first. For example, lucky with Id 12 gets the first lucky image and Id 13 the
    /// second.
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
                if (m_info.Odds == 2)
                {
                    path = "assets/res/art/ui/atlastex/FruityBox/img_rarrar.png";
                }
                else
                {
                    path = "assets/res/art/ui/atlastex/FruityBox/img_rarrar1da.png";
                }
                break;
            case "lucky":
                if (m_info.Id <= 12)
                {
                    path = "assets/res/art/ui/atlastex/FruityBox/img_Lucky01.png";
                }
                else
                {
                    path = "assets/res/art/ui/atlastex/FruityBox/img_Lucky02.png";
                }
                break;
        }
        return path;
    }

    public void SetHighLight(bool isHigh)
    {
        // Skipped during the result flash, and only touches the object when the requested state
        // differs from the current one.
        if (!m_isResult && m_Img_HighLight.gameObject.activeSelf != isHigh)
        {
            m_Img_HighLight.gameObject.SetActive(isHigh);
        }
    }

    public void SetHighLightAlpha(byte alpha)
    {
        // Changes alpha only, with RGB fixed at white. It is ignored during the result flash so it
        // does not fight the sequence.
        if (!m_isResult)
            m_Img_HighLight.color = new UnityEngine.Color32(255, 255, 255, alpha);
    }

    public void SetResultValue(bool result)
    {
        // Repeated calls with the same value do nothing, so Play or Pause runs only on a real
        // change.
        if (m_isResult != result)
        {
            m_isResult = result;
            if (m_isResult)
            {
                m_sequence.Play();
            }
            else
            {
                // Pausing can leave the image mid-fade, so its colour is tweened back and the
                // highlight is hidden.
                m_sequence.Pause();
                m_Img_HighLight.DOColor(new UnityEngine.Color(255, 255, 255, 255), 0.2f);
                m_Img_HighLight.gameObject.SetActive(false);
            }
        }
    }

    private void SetDoTween()
    {
        m_sequence = DG.Tweening.DOTween.Sequence();
        m_sequence.Append(m_Img_HighLight.DOColor(new UnityEngine.Color(255, 255, 255, 0), 0.2f));
        m_sequence.Append(m_Img_HighLight.DOColor(new UnityEngine.Color(255, 255, 255, 255), 0.2f));
        // A loop count of -1 repeats forever. The sequence is paused right away so it waits for
        // SetResultValue(true).
        m_sequence.SetLoops(-1);
        m_sequence.Pause();
    }
}
