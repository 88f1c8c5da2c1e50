/*
 * Shows one selectable target entry: a player or pet head, a name, a health icon and health word,
 * and red and blue bars. Each SetData overload shows one of the two head components and hides the
 * other, then fills the shared name, health and bar widgets. The CustomToggle is looked up from
 * the collector once and dropped again by ClearGeneralObjects through OnClear.
 */
using DG.Tweening;
using Net;
using UnityEngine;
using UnityEngine.UI;

public class Com_UseItemSelectTog : IUIGeneral
{
    #region 界面组件
    public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/com_useitemselecttog.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Unlock;
    public Com_PlayerHead m_Com_PlayerHead;
    public Com_PetHead m_PetHeadButton;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public TMPro.TextMeshProUGUI m_Txt_NameSelect;
    public Image m_Img_healthyflag;
    public TMPro.TextMeshProUGUI m_Txt_Healthy;
    public Com_RedBat m_Com_RedBat;
    public Com_BlueBat m_Com_BlueBat;

    public CustomToggle toggle;

    /// <summary>
    /// Keeps a toggle that is already assigned. OnClear sets it to null, so a later
    /// InitGeneralObjects looks it up again.
    /// </summary>
    private void OnInit()
    {
        if (toggle == null)
        {
            toggle = collector.GetComponent<CustomToggle>();
        }
    }
    private void OnClear()
    {
        toggle = null;
    }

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

    /// <summary>
    /// Positional read of ReferenceMap: the nine entries, four of which are nested ExportUI
    /// components built into their own wrappers, must match the prefab's reference order.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var index = 0;
        var objs = collector.ReferenceMap;
        m_Obj_Unlock = objs[index] as GameObject; index++;
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(objs[index] as ExportUI); index++;
        m_PetHeadButton = new Com_PetHead();
        m_PetHeadButton.InitGeneralObjects(objs[index] as ExportUI); index++;
        m_Txt_Name = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Txt_NameSelect = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Img_healthyflag = objs[index] as Image; index++;
        m_Txt_Healthy = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Com_RedBat = new Com_RedBat();
        m_Com_RedBat.InitGeneralObjects(objs[index] as ExportUI); index++;
        m_Com_BlueBat = new Com_BlueBat();
        m_Com_BlueBat.InitGeneralObjects(objs[index] as ExportUI); index++;
        OnInit();
    }

    /// <summary>
    /// Each nested component clears its own references before it is dropped, and the toggle is
    /// released first through OnClear.
    /// </summary>
    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        m_Obj_Unlock = null;
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_PetHeadButton.ClearGeneralObjects();
        m_PetHeadButton = null;
        m_Txt_Name = null;
        m_Txt_NameSelect = null;
        m_Img_healthyflag = null;
        m_Txt_Healthy = null;
        m_Com_RedBat.ClearGeneralObjects();
        m_Com_RedBat = null;
        m_Com_BlueBat.ClearGeneralObjects();
        m_Com_BlueBat = null;
    }

    #endregion
    /// <summary>
    /// The player head index is Head minus 2, so Head 5 calls SetHead(3), and the frame uses
    /// HeadFrame with Lv. The red bar gets Hp/Maxhp and the blue bar gets Fp/Maxfp.
    /// </summary>
    public void SetData(Proto_BackpackData info)
    {
        m_Com_PlayerHead.collector.gameObject.SetActive(true);
        m_PetHeadButton.collector.gameObject.SetActive(false);
        m_Com_PlayerHead.SetHead(info.Head - 2);
        m_Com_PlayerHead.SetBox(info.HeadFrame, info.Lv);
        m_Txt_Name.text = info.Name;
        // Both the health icon and the health word are derived from Injury through PetManager, so
        // they always describe the same state.
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Injury), null, false, true);
        m_Txt_Healthy.text = Manager<PetManager>.Instance.GetHealthyWord(info.Injury);
        m_Com_RedBat.SetData(info.Hp, info.Maxhp);
        m_Com_BlueBat.SetData(info.Fp, info.Maxfp);
    }

    /// <summary>
    /// Pets use the pet head component, with AnimationDataID for the head and Headid with Lv for
    /// the frame.
    /// </summary>
    public void SetData(Proto_BackpackDataPet info)
    {
        m_Com_PlayerHead.collector.gameObject.SetActive(false);
        m_PetHeadButton.collector.gameObject.SetActive(true);
        m_PetHeadButton.SetHead(info.AnimationDataID);
        m_PetHeadButton.SetHeadBox(info.Headid, info.Lv);
        m_Txt_Name.text = info.Name;
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Injury), null, false, true);
        m_Txt_Healthy.text = Manager<PetManager>.Instance.GetHealthyWord(info.Injury);
        m_Com_RedBat.SetData(info.Hp, info.Maxhp);
        m_Com_BlueBat.SetData(info.Fp, info.Maxfp);
    }
    /// <summary>
    /// isPlayer selects the same head handling as the two overloads above. Unlike them, the blue
    /// bar here reads Mp and Maxmp.
    /// </summary>
    public void SetData(Proto_ObjInfo info, bool isPlayer)
    {
        if (isPlayer)
        {
            m_Com_PlayerHead.collector.gameObject.SetActive(true);
            m_PetHeadButton.collector.gameObject.SetActive(false);
            m_Com_PlayerHead.SetHead(info.Head - 2);
            m_Com_PlayerHead.SetBox(info.HeadFrame, info.Lv);
        }
        else
        {
            m_Com_PlayerHead.collector.gameObject.SetActive(false);
            m_PetHeadButton.collector.gameObject.SetActive(true);
            m_PetHeadButton.SetHead(info.AnimationDataID);
            m_PetHeadButton.SetHeadBox(info.Headid, info.Lv);
        }
        m_Txt_Name.text = info.Name;
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Injury), null, false, true);
        m_Txt_Healthy.text = Manager<PetManager>.Instance.GetHealthyWord(info.Injury);
        m_Com_RedBat.SetData(info.Hp, info.Maxhp);
        m_Com_BlueBat.SetData(info.Mp, info.Maxmp);
    }
}
