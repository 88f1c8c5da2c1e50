/*
 * Binds a treatment target row (player head, pet head, name, health text, status icon and a gold
 * price) from a ReferenceCollector, then fills it for either a pet or the main player.
 * InitGeneralObjects wraps slots 0, 1 and 5 in nested components and then calls OnInit, which
 * takes the Toggle from the collector's own GameObject. SetPet and SetPlayer show one head and
 * hide the other, then fill the name, price, health icon and health word from PlayerDataHolder
 * through the PetManager lookups, so they need InitGeneralObjects first.
 */
using UnityEngine.UI;
using UnityEngine;
using Moli;
using TMPro;
using DG.Tweening;

public class Com_TreatmentTargets :IUIGeneral {
    public ReferenceCollector collector;
    public const string RESPATH = "assets/res/prefabs/ui/common/com_treatmenttargets.prefab";
    public Com_PlayerHead m_Com_PlayerHead;
    public Com_PetHead m_Com_PetHead;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Healthy;
    public Image m_Img_Status;
    public Com_Money m_Com_Money;
    /// <summary>
    /// Taken from the root GameObject, not from a reference slot; ClearGeneralObjects leaves it
    /// set.
    /// </summary>
    public Toggle toggle;
    void OnInit()
    {
        // Needs collector set, so it only runs at the end of InitGeneralObjects.
        toggle = collector.gameObject.GetComponent<Toggle>();
    }

    public string GetResPath()
    {
        return RESPATH;
    }


    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var referenceMap = collector.ReferenceMap;
        m_Com_PlayerHead = new Com_PlayerHead();
        m_Com_PlayerHead.InitGeneralObjects(referenceMap[0] as ExportUI);
        m_Com_PetHead = new Com_PetHead();
        m_Com_PetHead.InitGeneralObjects(referenceMap[1] as ExportUI);
        m_Txt_Name = referenceMap[2] as TextMeshProUGUI;
        m_Txt_Healthy = referenceMap[3] as TextMeshProUGUI;
        m_Img_Status = referenceMap[4] as Image;
        m_Com_Money = new Com_Money();
        m_Com_Money.InitGeneralObjects(referenceMap[5] as ExportUI);
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        m_Com_PlayerHead.ClearGeneralObjects();
        m_Com_PlayerHead = null;
        m_Com_PetHead.ClearGeneralObjects();
        m_Com_PetHead = null;
        m_Txt_Name = null;
        m_Txt_Healthy = null;
        m_Img_Status = null;
        m_Com_Money.ClearGeneralObjects();
        m_Com_Money = null;
    }
    /// <summary>
    /// index selects an entry in PlayerDataHolder.petDatas; price is shown as gold for the main
    /// player's uid.
    /// </summary>
    public void SetPet(int price,int index) { //设置宠物数据
        m_Com_PetHead.collector.gameObject.SetActive(true);
        m_Com_PlayerHead.collector.gameObject.SetActive(false);
        PetData data = PlayerDataHolder.petDatas[index];
        m_Txt_Name.text = data.data.Name;
        m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, price);
        // The injury value picks both the status sprite and the health word, so the two stay in
        // step.
        m_Img_Status.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(data.data.Injury));
        m_Txt_Healthy.text = Manager<PetManager>.Instance.GetHealthyWord(data.data.Injury);
        m_Com_PetHead.SetData(data.data);
    }
    /// <summary>
    /// Same layout as SetPet but for the main player's own data, with the pet head hidden.
    /// </summary>
    public void SetPlayer(int price) {
        m_Com_PetHead.collector.gameObject.SetActive(false);
        m_Com_PlayerHead.collector.gameObject.SetActive(true);
        PlayerData data = PlayerDataHolder.playerData;
        m_Txt_Name.text = data.name;
        m_Com_Money.SetData(PlayerDataHolder.MainPlayerUid, PROTO_CURRENCY.PROTO_CURRENCY_GOLD, price);
        m_Img_Status.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(data.Injury));
        m_Txt_Healthy.text = Manager<PetManager>.Instance.GetHealthyWord(data.Injury);
        m_Com_PlayerHead.SetData(data);
    }
}
