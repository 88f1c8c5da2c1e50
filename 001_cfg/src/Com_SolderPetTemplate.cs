/*
 * Displays one pet card and reports its details when clicked. InitGeneralObjects binds the five
 * references from the collector's ReferenceMap by index and builds the nested animator component.
 * OnInit then creates the character entity from that animator and hooks the button. SetData stores
 * the pet record, its config and a callback, then redraws the background by rarity, the portrait,
 * the not-owned mask and the name. A click passes copies of the attribute and bond id lists, plus
 * the pet id, config and owned flag, to the callback.
 */
using System.Collections.Generic;
using System;
using cfg.Pet;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宠物培养信息模板(宠物模板)
/// </summary>
public class Com_SolderPetTemplate : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petsolderpanel/com_solderpettemplate.prefab";
    public ReferenceCollector collector; 
	public Image m_Img_Bg;
	public Com_PetAnimator m_Com_PetAnimator;
	public TextMeshProUGUI m_Txt_Name;
	public Image m_Img_Mask;
 public Button m_Btn_Click;
    #region 编辑器生成代码

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
		// Slot indices must match the order of the prefab's ReferenceMap; a slot holding another
		// type yields null through the as casts.
		m_Img_Bg= objs[0] as Image;
		m_Com_PetAnimator = new Com_PetAnimator();
		m_Com_PetAnimator.InitGeneralObjects(objs[1] as ExportUI);
		m_Txt_Name= objs[2] as TextMeshProUGUI;
		m_Img_Mask= objs[3] as Image;
        m_Btn_Click = objs[4] as Button;
        // OnInit must come after every slot is bound, since it reads m_Com_PetAnimator and
        // m_Btn_Click.
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        // OnClear runs before the fields are nulled, because it still needs m_Btn_Click and
        // mCharacterEntity.
        OnClear();
		collector = null;
		m_Img_Bg = null;
		m_Com_PetAnimator.ClearGeneralObjects(); 
		m_Com_PetAnimator = null;
		m_Txt_Name = null;
		m_Img_Mask = null;
       m_Btn_Click = null;
    }

    #endregion


    Proto_PetBond_Pet m_Data;
    EnemyCommBaseConfig m_Config;
    UICharacterEntity mCharacterEntity;
    /// <summary>
    /// Receives the attribute id copy, the bond id copy, the pet id, the config and the owned flag,
    /// in that order.
    /// </summary>
    Action<List<int>, List<int>, int, EnemyCommBaseConfig, bool> m_action;

    #region 事件

    void OnInit()
    {
        mCharacterEntity = new UICharacterEntity(m_Com_PetAnimator.ToCharacterDisplayer());
        m_Btn_Click.onClick.AddListener(this.OnClickCallback);
    }

    void OnClear()
    {
        m_Btn_Click.onClick.RemoveListener(this.OnClickCallback);
        mCharacterEntity.Destroy();
        mCharacterEntity = null;
    }
    #endregion

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(Proto_PetBond_Pet data, EnemyCommBaseConfig config, Action<List<int>, List<int>, int, EnemyCommBaseConfig, bool> action)
    {
        // Each call replaces the previous record, config and callback, so a reused card reports
        // only its latest pet.
        m_Data = data;
        m_Config = config;
        m_action = action;
        // 刷新界面
        RefershUI();
    }

    /// <summary>
    /// Needs SetData to have set both m_Config and m_Data first. The mask is shown exactly when the
    /// pet is not owned (Have is false).
    /// </summary>
    void RefershUI()
    {        
        // 刷新背景
        if (m_Config.ETRARE == 0)
        {
            // ETRARE 1 picks img_pinzi02; 0 and every other value fall to img_pinzi03.
            m_Img_Bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/img_pinzi03.png");
        }
        else if (m_Config.ETRARE == 1)
        {
            m_Img_Bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/img_pinzi02.png");
        }
        else
        {
            m_Img_Bg.LoadSpriteFromProject("assets/res/art/ui/atlastex/pet/img_pinzi03.png");
        }
        // 刷新宠物立绘
        mCharacterEntity.SetData(m_Config.ETIMGNUMBER);
        // 刷新 Mask
        m_Img_Mask.gameObject.SetActive(!m_Data.Have);
        // 刷新Name
        m_Txt_Name.text = m_Config.ETNAME;
    }

    /// <summary>
    /// 点击事件触发回调
    /// </summary>
    void OnClickCallback()
    { 

        // 下标浅拷贝
        List<int> Indexs = new List<int>(m_Data.AttrIds);
        // New lists copy the ids, so the receiver can change them without touching m_Data's lists.
        List<int> BindIds = new List<int>(m_Data.BondIds);
        // With no callback set, a click does nothing.
        m_action?.Invoke(Indexs,BindIds, m_Data.PetId, m_Config, m_Data.Have);
    }
}
