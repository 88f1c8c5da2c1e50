/*
 * Drives one row of a pet leaderboard. InitGeneralObjects takes the row's widgets from a
 * ReferenceCollector in a fixed slot order, then OnInit wires the fire button and reads the button
 * and background image from the collector's own object. SetEffectByIndex is called with the row's
 * zero-based position; it picks medal art or a rank number and a background, and stores that
 * position. SetBtnFireCallback stores a pet id and handler, so a later click reports both the pet
 * id and the stored row index. ClearGeneralObjects drops every reference so the row can be set up
 * again.
 */
using System;
using cfg.Pet;
using BELVERIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_PetRankingTemplate:IUIGeneral
{
    public const string RESPATH = ART.RES_PATH_PREFABS_UI_PANELS_LEADERBOARDPANEL + "com_petrankingtemplate.prefab";
    public ReferenceCollector collector;
    public Image m_Img_RankingImg;
    public TextMeshProUGUI m_Txt_RankingText;
    public TextMeshProUGUI m_Txt_Name;
    public CustomButton m_Btn_Fire;
    public CustomButton m_btn;
    public CustomButton m_btnFire;
    public Image m_bg;
    /// <summary>
    /// SetBtnFireCallback sets the handler and pet id, and SetEffectByIndex sets the index; these
    /// are read only at click time.
    /// </summary>
    private Action<int, int> m_onClickFire;
    private int m_petId;
    private int m_Index;
    
    /// <summary>
    /// Runs at the end of InitGeneralObjects, after m_Btn_Fire has been assigned. m_btn and m_bg
    /// come from components on the collector's own GameObject, not from the reference map, so the
    /// row root needs both a CustomButton and an Image.
    /// </summary>
    void OnInit() {
        m_btn = collector.GetComponent<CustomButton>();
        m_bg = collector.GetComponent<Image>();
        // The listener reads m_petId and m_Index when clicked, so later calls to
        // SetBtnFireCallback or SetEffectByIndex take effect without registering it again.
        m_Btn_Fire.onClick.AddListener(OnClickBtnFireCallback);
    }
    void OnClear() {
        m_btn = null;
        m_bg = null;
    }

    public string GetResPath() { return RESPATH; }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objArray = collector.ReferenceMap;
        // ReferenceMap slots are fixed: 0 ranking image, 1 ranking text, 2 name, 3 fire button. An
        // entry of the wrong type becomes null through 'as'.
        m_Img_RankingImg = objArray[0] as Image;
        m_Txt_RankingText = objArray[1] as TextMeshProUGUI;
        m_Txt_Name = objArray[2] as TextMeshProUGUI;
        m_Btn_Fire = objArray[3] as CustomButton;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs first so that m_btn and m_bg are released along with the mapped widgets.
        OnClear();
        collector = null;
        m_Img_RankingImg = null;
        m_Txt_RankingText = null;
        m_Txt_Name = null;
        m_Btn_Fire = null;
    }
    
    /// <summary>
    /// Indices 0 to 2 show a medal sprite and the fire button and hide the numeric rank. Any other
    /// index shows index+1 as text (index 7 shows "8") and hides the fire button. Backgrounds
    /// alternate with no break: 0→01, 1→02, 2→01, then even indices get 01 and odd get 02, so index
    /// 3 gets 02 and index 4 gets 01.
    /// </summary>
    public void SetEffectByIndex(int index) {
        m_Index = index;
        if (index == 0) {
            m_Img_RankingImg.gameObject.SetActive(true);
            m_Img_RankingImg
                .LoadSpriteFromProject("assets/res/art/ui/atlastex/Leaderboard/img_no1.png");
            m_Txt_RankingText.gameObject.SetActive(false);
            
            m_Btn_Fire.gameObject.SetActive(true);
            m_bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else if (index == 1) {
            m_Img_RankingImg.gameObject.SetActive(true);
            m_Img_RankingImg
                .LoadSpriteFromProject("assets/res/art/ui/atlastex/Leaderboard/img_no2.png");
            m_Txt_RankingText.gameObject.SetActive(false);
            
            m_Btn_Fire.gameObject.SetActive(true);
            m_bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
        }
        else if (index == 2) {
            m_Img_RankingImg.gameObject.SetActive(true);
            m_Img_RankingImg
                .LoadSpriteFromProject("assets/res/art/ui/atlastex/Leaderboard/img_no3.png");
            m_Txt_RankingText.gameObject.SetActive(false);
            
            m_Btn_Fire.gameObject.SetActive(true);
            m_bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
        }
        else {
            m_Img_RankingImg.gameObject.SetActive(false);
            m_Txt_RankingText.gameObject.SetActive(true);
            m_Txt_RankingText.text = (index+1).ToString();
            
            m_Btn_Fire.gameObject.SetActive(false);
            
            if (index % 2 == 0)
            {
                m_bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
            }
            else
            {
                m_bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
            }
        }
    }

    /// <summary>
    /// Only stores the handler and pet id; nothing is invoked until the fire button is clicked.
    /// </summary>
    public void SetBtnFireCallback(int petId, Action<int, int> action) {
        m_onClickFire = action;
        m_petId = petId;
    }
    
    
    void OnClickBtnFireCallback() {
        // The null-conditional makes a click before SetBtnFireCallback do nothing.
        m_onClickFire?.Invoke(m_petId, m_Index);
    }
    
}
