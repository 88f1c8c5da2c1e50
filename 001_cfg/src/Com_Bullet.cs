/*
 * Shows one barrage message. OnInit caches the Image and HorizontalLayoutGroup on the collector's
 * root along with its starting anchored position. ResetData then picks a background sprite and
 * padding by index from BattleWatchManager's barrage config and sets the text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
public class Com_Bullet : IUIGeneral {
    #region general
    public const  string      RESPATH = "assets/res/prefabs/ui/panels/battlepanel/com_bullet.prefab";
    public ReferenceCollector collector;
    #endregion
    public TextMeshProUGUI m_Txt_BulletText;

    private Image m_BgImage;
    public Vector2 m_InitPosition;
    private HorizontalLayoutGroup m_LayOut;

    private void OnInit()
    {
        // An Image already cached is kept; OnClear nulls it, so a later init fetches it again.
        if(m_BgImage == null)
        {
            m_BgImage = collector.GetComponent<Image>();
        }
        m_LayOut = collector.GetComponent<HorizontalLayoutGroup>();
        // Recorded once per InitGeneralObjects and left untouched by OnClear.
        m_InitPosition = collector.rectTransform().anchoredPosition;
    }
    private void OnClear()
    {
        m_BgImage = null;
        m_LayOut = null;
    }

    #region external
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector t_ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (null != t_ReferenceCollector)
        {
            InitGeneralObjects(t_ReferenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] _rObjects = collector.ReferenceMap;
        m_Txt_BulletText = _rObjects[0] as TextMeshProUGUI;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector                  = null;    
        m_Txt_BulletText = null;
    }

    #endregion

    /// <summary>
    /// index must fall inside bgSprites; otherwise nothing changes. padding is read with the same
    /// index, so it needs at least as many entries as bgSprites.
    /// </summary>
    public void ResetData(int index,string msg)
    {
        BarrageAsset _data = Manager<BattleWatchManager>.Instance.m_BarrageConfig.barrageAssets;
        if(index < 0 || index >= _data.bgSprites.Length)
        {
            return;
        }
        m_BgImage.sprite = _data.bgSprites[index];
        m_Txt_BulletText.text = msg;
        Vector4 _padding = _data.padding[index];
        // Vector4 maps x to left, y to right, z to top and w to bottom, truncated to int; for
        // example 12.7 becomes 12.
        m_LayOut.padding.left = (int)_padding.x;
        m_LayOut.padding.right = (int)_padding.y;
        m_LayOut.padding.top = (int)_padding.z;
        m_LayOut.padding.bottom = (int)_padding.w;
    }
}
