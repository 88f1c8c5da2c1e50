/*
 * Manages five pet slot toggles for one account. InitPanel stores the uid and either rebuilds the
 * slots with selection callbacks or only redraws them, and a subscription to
 * PlayerDataHolder.OnPetDataChanged rebuilds them when that account's pets change. Picking a slot
 * stores the pet's Index in selectedPet and reports it through OnChangeSelect, with -1 meaning
 * nothing is selected; tapping a slot's head opens the pet info window. Each slot's shut overlay
 * marks locked pets, and it is also set from outside by SetUseFlg and read back by GetShut.
 */
using UnityEngine;
using UnityEngine.Events;

public class Com_PetSelect : IUIGeneral
{
    /// <summary>
    /// -1 means no pet is selected; otherwise it holds the Index of the chosen pet's data.
    /// </summary>
    [HideInInspector]
    public int selectedPet = -1;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_petselect.prefab";
    public ReferenceCollector collector;
    public Com_PetListTog m_Com_PetListTog1;
    public Com_PetListTog m_Com_PetListTog2;
    public Com_PetListTog m_Com_PetListTog3;
    public Com_PetListTog m_Com_PetListTog4;
    public Com_PetListTog m_Com_PetListTog5;

    [HideInInspector]
    public Com_PetListTog[] m_PetTogs;

    public System.Action<int> OnChangeSelect;
    
    /// <summary>
    /// Guards OnInit so the event subscription and the head-button listeners are added once per
    /// init and clear cycle.
    /// </summary>
    private bool m_FirstFlag;
    //帐号
    private string m_Uid;

    private void OnInit()
    {
        if (!m_FirstFlag)
        {
            m_FirstFlag = true;
            //事件监测
            PlayerDataHolder.OnPetDataChanged += RefreshSelf;

            m_PetTogs = new Com_PetListTog[5];
            m_PetTogs[0] = m_Com_PetListTog1;
            m_PetTogs[1] = m_Com_PetListTog2;
            m_PetTogs[2] = m_Com_PetListTog3;
            m_PetTogs[3] = m_Com_PetListTog4;
            m_PetTogs[4] = m_Com_PetListTog5;
            for (int i = 0; i < m_PetTogs.Length; i++)
            {
                int index = i;
                // The pet list is fetched at click time with the current m_Uid, so a tap opens
                // whichever pet now sits in that slot. index is a per-iteration copy for the
                // closure.
                m_PetTogs[index].m_PetHeadButton.Button.onClick.AddListener(delegate
                {
                    var petItem = PlayerDataHolder.GetPetDatasFromUid(m_Uid);
                    var petData = petItem[index];
                    Manager<PetManager>.Instance.ShowPetInfoWindow(petData.data, PET_INFO_CLICK_TYPE.NONE);
                });
            }
        }

    }

    /// <summary>
    /// m_FirstFlag is reset here, so running InitGeneralObjects again after a clear rebuilds
    /// m_PetTogs and subscribes again.
    /// </summary>
    private void OnClear()
    {
        m_FirstFlag = false;
        m_PetTogs = null;
        //事件监测
        PlayerDataHolder.OnPetDataChanged -= RefreshSelf;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if(collector != null)
        {
            InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        m_Com_PetListTog1 = new Com_PetListTog();
        m_Com_PetListTog1.InitGeneralObjects(objs[0] as ExportUI);
        m_Com_PetListTog2 = new Com_PetListTog();
        m_Com_PetListTog2.InitGeneralObjects(objs[1] as ExportUI);
        m_Com_PetListTog3 = new Com_PetListTog();
        m_Com_PetListTog3.InitGeneralObjects(objs[2] as ExportUI);
        m_Com_PetListTog4 = new Com_PetListTog();
        m_Com_PetListTog4.InitGeneralObjects(objs[3] as ExportUI);
        m_Com_PetListTog5 = new Com_PetListTog();
        m_Com_PetListTog5.InitGeneralObjects(objs[4] as ExportUI);
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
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
    }
    
    //type=0 重新生成；type=1 刷新精灵显示
    public void InitPanel(string uid,int type = 0)
    {
        m_Uid = uid;
        
        if (type == 0)
        {
            RefreshSelf(uid);
        }
        else
        {
            ShowSelfPet(uid);
        }
    }
    
    //刷新
    private void RefreshSelf(string uid)
    {
        // Events for other accounts are ignored, because OnPetDataChanged is a static event that
        // fires for any uid.
        if (m_Uid != uid)
            return;
        
        var petItem = PlayerDataHolder.GetPetDatasFromUid(uid);
        
        // Selection is cleared before rebuilding, so listeners receive -1 first. The loop assumes
        // the account has at least five pet entries.
        ClearSelect();
        for (int i = 0; i < 5; i++)
        {
            var petData = petItem[i];
            m_PetTogs[i].SetData(petItem[i], (_obj) =>
            {
                selectedPet = (_obj as PetData).data.Index;
                OnChangeSelect?.Invoke(selectedPet);
            });
            // The overlay is shown only when LockStatus is 1.
            m_PetTogs[i].m_PetHeadButton.m_Img_shut.gameObject.SetActive(petData.data.LockStatus == 1);
        }
    }
    
    //刷新
    private void ShowSelfPet(string uid)
    {
        if (m_Uid != uid)
            return;
        
        var petItem = PlayerDataHolder.GetPetDatasFromUid(uid);
        
        // Unlike RefreshSelf, this keeps the current selection and passes no selection callback to
        // the slots.
        for (int i = 0; i < 5; i++)
        {
            var petData = petItem[i];
            m_PetTogs[i].SetData(petItem[i], null);
            m_PetTogs[i].m_PetHeadButton.m_Img_shut.gameObject.SetActive(petData.data.LockStatus == 1);
        }
    }

    //用来被外部调用点击事件
    public void SetUseFlg(int index,bool used)
    {
        // Clears the selection and reports -1, then sets one slot's shut overlay without touching
        // its toggle. The index must be from 0 to 4.
        selectedPet = -1;
        OnChangeSelect?.Invoke(-1);
        m_PetTogs[index].m_PetHeadButton.m_Img_shut.gameObject.SetActive(used);
    }

    //当前精灵是否锁定
    public bool GetShut(int index)
    {
        // Reads the overlay's own active flag, so it reflects both the lock status from a refresh
        // and any later SetUseFlg call.
        return m_PetTogs[index].m_PetHeadButton.m_Img_shut.gameObject.activeSelf;
    }

    //不选默认设置为-1，用于状态重置
    public void ClearSelect()
    {
        selectedPet = -1;
        OnChangeSelect?.Invoke(-1);
        for (int i = 0; i < m_PetTogs.Length; i++)
        {
            // Slots without a Toggle are skipped.
            if (m_PetTogs[i].Toggle != null)
            {
                m_PetTogs[i].Toggle.isOn = false;
            }
        }
    }
}
