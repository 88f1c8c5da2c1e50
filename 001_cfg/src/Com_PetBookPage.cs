/*
 * Builds a grid of pet head buttons cloned from a template head, keyed by their position in the
 * data list, so repeated ShowPetHead calls reuse existing clones. One index is selected at a time:
 * a click hides the previous selection mark, shows the new one and passes the index to the
 * callback given to ShowPetHead. InitGeneralObjects must run first because it creates the
 * dictionary. ClearGeneralObjects clears every clone and then drops the dictionary, so the page
 * must be initialised again before reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_PetBookPage: IUIGeneral
{
   
    public const string RESPATH = "assets/res/prefabs/ui/panels/com_petbookpage.prefab";
    public ReferenceCollector collector;
    public Com_DropDownButton m_Com_DropDownButton;
    public Com_PetHead m_Com_PetHead;
    public RectTransform m_Tran_Content;

    /// <summary>
    /// Entries are only added, never removed before clear. Heads beyond a shorter new list keep
    /// whatever active state they already had.
    /// </summary>
    private Dictionary<int,Com_PetHead> petHeadBtnDict;
    private Action<int> m_Action;
    private void OnInit()
    {
        petHeadBtnDict = new Dictionary<int, Com_PetHead>();
    }

    private void OnClear()
    {
        foreach (Com_PetHead petHeadBtn in petHeadBtnDict.Values)
        {
            petHeadBtn.ClearGeneralObjects();
        }
        petHeadBtnDict.Clear();
        // From here until the next InitGeneralObjects, ShowPetHead, HidePetHead and clicks have no
        // dictionary to use.
        petHeadBtnDict = null;
        m_Action=null;
        // Resetting lets the next click on any index, including the old one, count as a change.
        selectedHead = -1;
    }
    public string GetResPath()
    {
        return RESPATH;
    }
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector ReferenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (ReferenceCollector != null)
        {       
            InitGeneralObjects(ReferenceCollector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var UObjects = collector.ReferenceMap;
        m_Com_DropDownButton = new Com_DropDownButton();
        // Slots are positional: 0 is the dropdown, 1 is the template head and 2 is the parent for
        // the clones.
        m_Com_DropDownButton.InitGeneralObjects(UObjects[0] as ExportUI);
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(UObjects[1] as ExportUI);
        m_Tran_Content = UObjects[2] as RectTransform;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Com_DropDownButton.ClearGeneralObjects();
        m_Com_DropDownButton = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Tran_Content = null;
    }
    public void ShowPetHead(List<cfg.Pet.EnemyCommBaseConfig> petdatas,Action<int> action)
    {
        m_Action = action;
        for (int i = 0; i < petdatas.Count; i++)
        {
            // A for loop shares one variable across iterations, so this copy gives each click
            // lambda its own index.
            var index=i;
            Com_PetHead head;
            if (petHeadBtnDict.ContainsKey(index))
            {
                head = petHeadBtnDict[index];
            }
            else
            {
                head = new Com_PetHead();
                // The template's GameObject is cloned under m_Tran_Content, so the template itself
                // never becomes a grid entry.
                GameObject headObj = GameObject.Instantiate(m_Com_PetHead.collector.gameObject, m_Tran_Content);
                head.InitGeneralObjects(headObj);

                // The listener is added only when a clone is created, so reusing a head does not
                // stack listeners.
                head.Button.onClick.AddListener(() => { OnClickHead(index); });
                petHeadBtnDict.Add(index, head);
            }
            
            // Every head, including a reused one, is set locked again on each show.
            head.m_Img_Lock.gameObject.SetActive(true);
            head.SetData(petdatas[index]);
            head.collector.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Selection and callback are kept, so a later ShowPetHead reactivates the same objects.
    /// </summary>
    public void HidePetHead()
    {
        foreach (Com_PetHead petHeadBtn in petHeadBtnDict.Values)
        {
            petHeadBtn.collector.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The value -1 means no head is selected.
    /// </summary>
    int selectedHead=-1;
    private void OnClickHead(int index)
    {
        // A click on the head that is already selected does nothing and does not call the callback
        // again.
        if (selectedHead != index)
        {
            if (selectedHead != -1)
            {
                petHeadBtnDict[selectedHead].m_Img_Select.gameObject.SetActive(false);
            }
            selectedHead = index;
            petHeadBtnDict[index].m_Img_Select.gameObject.SetActive(true);
            m_Action?.Invoke(index);            
        }
        
    }
    public void SelectFirstHead()
    { 
        // A head at key 0 must exist; after an empty ShowPetHead the dictionary lookup throws.
        OnClickHead(0);
    }
    public void CleanSelect()
    {
        if (selectedHead != -1)
        {
            petHeadBtnDict[selectedHead].m_Img_Select.gameObject.SetActive(false);
        }
        selectedHead = -1;
    }   
    public void RefreshLockState(List<Proto_PetBookList> petHeadInfo)
    {
        // Heads are matched by list position, so petHeadInfo must be no longer than the list last
        // shown. A null list is ignored.
        if (petHeadInfo != null)
        {
            for (int i = 0; i < petHeadInfo.Count; i++)
            {
                petHeadBtnDict[i].SetData(petHeadInfo[i]);
            }
        }
    }
}
