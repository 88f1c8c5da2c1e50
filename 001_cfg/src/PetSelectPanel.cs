/*
 * Runs a popup panel that lists a player's first five pets as toggles and hands back the chosen
 * pet's index. Open stores the uid, callback, optional index filter and hide-locked flag, and
 * resets the selection before opening. OnShow wires the buttons, fills the five toggles from
 * PlayerDataHolder, preselects the first toggle when any pet is deployed, and applies the filter.
 * Toggle clicks record the pet's Index in m_Index. Submit passes that index to the callback and
 * closes the panel, or shows a tip when nothing is selected.
 */
using System;
using System.Collections.Generic;
using cfg.Char;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宠物选择面板
/// </summary>
public class PetSelectPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/petselectpanel.prefab";
    public ReferenceCollector collector; 
	public Button m_Btn_Background;
	public CustomButton m_Btn_Close;
	public TextMeshProUGUI m_Txt_Title;
	public ScrollRect m_URollv_Pet;
	public Com_PetListTog m_Com_PetListTog1;
	public Com_PetListTog m_Com_PetListTog2;
	public Com_PetListTog m_Com_PetListTog3;
	public Com_PetListTog m_Com_PetListTog4;
    public Com_PetListTog m_Com_PetListTog5; 
	public GameObject m_Obj_Hide;
    public CustomButton m_Btn_Submit;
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
		m_Btn_Background = objs[0] as Button;
		m_Btn_Close = objs[1] as CustomButton;
		m_Txt_Title = objs[2] as TextMeshProUGUI;
		m_URollv_Pet = objs[3] as ScrollRect;
		m_Com_PetListTog1 = new Com_PetListTog();
		m_Com_PetListTog1.InitGeneralObjects(objs[4] as ExportUI);
		m_Com_PetListTog2 = new Com_PetListTog();
		m_Com_PetListTog2.InitGeneralObjects(objs[5] as ExportUI);
		m_Com_PetListTog3 = new Com_PetListTog();
		m_Com_PetListTog3.InitGeneralObjects(objs[6] as ExportUI);
		m_Com_PetListTog4 = new Com_PetListTog();
		m_Com_PetListTog4.InitGeneralObjects(objs[7] as ExportUI);
		m_Com_PetListTog5 = new Com_PetListTog();
		m_Com_PetListTog5.InitGeneralObjects(objs[8] as ExportUI);
		m_Obj_Hide = objs[9] as GameObject;
        m_Btn_Submit = objs[10] as CustomButton;
	}

    public void ClearGeneralObjects()
    {
		collector = null;
		m_Btn_Background = null;
		m_Btn_Close = null;
		m_Txt_Title = null;
		m_URollv_Pet = null;
		m_Com_PetListTog1.ClearGeneralObjects(); 
		m_Com_PetListTog1 = null;
		m_Com_PetListTog2.ClearGeneralObjects(); 
		m_Com_PetListTog2 = null;
		m_Com_PetListTog3.ClearGeneralObjects(); 
		m_Com_PetListTog3 = null;
		m_Com_PetListTog4.ClearGeneralObjects(); 
		m_Com_PetListTog4 = null;
		m_Com_PetListTog5.ClearGeneralObjects(); 
		m_Com_PetListTog5 = null;
		m_Obj_Hide = null;
	    m_Btn_Submit = null;
    }

    #endregion

    Com_PetListTog[] m_Com_PetTogs;
    /// <summary>
    /// 宠物下标回调
    /// </summary>
    Action<int> m_Callback;

    string m_Uid;
    /// <summary>
    /// Stays -1 until a pet toggle is clicked; OnClickSubmit treats any value above -1 as a
    /// selection.
    /// </summary>
    int m_Index;

    /// <summary>
    /// HidePetTogs treats these as the pet Index values to keep visible; a null list leaves every
    /// toggle shown.
    /// </summary>
    List<int> m_hidePetTogs;
    /// <summary>
    /// 隐藏未上锁的宠物
    /// </summary>
    bool m_hideLocked;
    public PetSelectPanel() : base(EUILayer.Popup, EUIRepelType.BlockAll, EUIRepelType.BlockAll, 0)
    {
    }
    /// <param name="_callback">获取选择宠物在玩家宠物Data中的下标</param>
    public void Open(string uid, Action<int> _callback, List<int> hidePetTogs = null, bool hideLocked = false)
    {
        m_Uid = uid;
        m_Callback = _callback;
        // Clears any selection left from an earlier opening, so Submit cannot return a stale
        // index.
        m_Index = -1;
        m_hidePetTogs = hidePetTogs;
        m_hideLocked = hideLocked;
        Open();
    }

    protected override void OnShow()
    {
        // Gathers the five toggles into an array, so the loop and the filter can address them by
        // position 0 to 4.
        m_Com_PetTogs = new Com_PetListTog[5];
        m_Com_PetTogs[0] = m_Com_PetListTog1;
        m_Com_PetTogs[1] = m_Com_PetListTog2;
        m_Com_PetTogs[2] = m_Com_PetListTog3;
        m_Com_PetTogs[3] = m_Com_PetListTog4;
        m_Com_PetTogs[4] = m_Com_PetListTog5;
        m_Btn_Background.onClick.AddListener(Close);
        m_Btn_Close.onClick.AddListener(Close);
        m_Btn_Submit.onClick.AddListener(this.OnClickSubmit);
        var listData = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
        int useCount = 0;
        // Reads listData[0] through listData[4], so the list must hold at least five entries. Null
        // entries are still passed to SetData but are not counted as deployed.
        for (int i = 0; i < 5; i++)
        {
            var data = listData[i];
            m_Com_PetTogs[i].SetData(data, OnClickPet); // 创建Toggle
            if (data != null && data.useFlag == 1) // 记录上阵宠物个数
            {
                useCount += 1;
            }
        }
        // With no deployed pet, the scroll view is hidden and m_Obj_Hide is shown instead.
        m_URollv_Pet.gameObject.SetActive(useCount > 0);
        m_Obj_Hide.SetActive(useCount == 0);
        // 0号下标一定有宠物，默认选中
        if (useCount > 0)
        {
            m_Com_PetTogs[0].Toggle.IsOn = true;
        }

        // 是否需要隐藏未上锁宠物
        if (m_hideLocked)
        {
            // The list passed to Open is extended in place, since it is the same list object.
            if (m_hidePetTogs == null)
            {
                m_hidePetTogs = new List<int>();
            }
            foreach (var tog in m_Com_PetTogs)
            {
                // Every pet whose LockStatus is 0 has its Index appended to the list that
                // HidePetTogs keeps visible.
                if (tog.PetInfo != null && tog.PetInfo.data != null && tog.PetInfo.data.LockStatus == 0)
                { 
                    m_hidePetTogs.Add(tog.PetInfo.data.Index);
                }
            }
        }

        HidePetTogs();
    }

    protected override void OnDestroy()
    {
        // The callback and filter are dropped, so the next use needs a fresh Open call to supply
        // them.
        m_Callback = null;
        m_hidePetTogs = null;
    }

    void OnClickPet(object _obj)
    {
        // The toggle must pass a PetData. m_Index takes the pet's own data Index, not the toggle's
        // position in the array.
        var data = (PetData)_obj;
        m_Index = data.data.Index;
    }

    void OnClickSubmit()
    {
        if (m_Index > -1)
        {
            m_Callback?.Invoke(m_Index);
            Close();
        }
        else
        {
            // The panel stays open so the player can still pick a pet.
            Manager<NotifyManager>.Instance.Tip("您尚未选中宠物", false);
        }
    }

    /// <summary>
    /// 隐藏要隐藏的宠物
    /// </summary>
    public void HidePetTogs()
    {
        // The filter first deactivates every toggle. It then reactivates each toggle whose pet is
        // deployed (useFlag not 0) and whose Index is in the list. Example: a list of {2} with
        // deployed pets of Index 0 to 4 leaves only the Index 2 toggle visible. A toggle with no
        // PetInfo stays hidden.
        if (m_hidePetTogs != null)
        {
            foreach (var petTog in m_Com_PetTogs) { 
                petTog.collector.gameObject.SetActive(false);
            }
            for (int i = 0; i < m_hidePetTogs.Count; i++)
            {
                for (int j = 0; j < m_Com_PetTogs.Length; j++) { 
                    PetData petInfo = m_Com_PetTogs[j].PetInfo;
                    if (petInfo != null && petInfo.useFlag != 0)
                    {
                        if(petInfo.data.Index == m_hidePetTogs[i])
                        {
                            m_Com_PetTogs[j].collector.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

}
