/*
 * Drives one equipment slot for a pet: SetData records the owner uid and pet index and shows
 * either an empty slot or the equipped item's sprite and name. A click uses that state: with no
 * item config it opens an item chooser for this pet, and with one it asks for confirmation and
 * then sends an unequip request for the same pet. InitGeneralObjects binds three prefab references
 * by index and then OnInit hooks the click.
 */
using cfg;
using Hotfix;
using cfg.Item;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Com_GostEquip : IUIGeneral
{
    private CustomButton m_Button;
    private string m_Kuid;
    private int m_PetIndex;
    /// <summary>
    /// Null both for an empty slot and for an id missing from the item table; OnClickEquip branches
    /// on it.
    /// </summary>
    private ItemConfig m_EquipConfig = null;
    public const string RESPATH = RESNAME.PREFABS_UI_COMMON_COM_GOSTEQUIP_PREFAB;

    private void OnClickEquip()
    {
        if (m_EquipConfig == null)
        {
            Manager<ItemManager>.Instance.OpenChoseItem("筛选道具",3, m_Kuid, m_PetIndex);
        }
        else
        {
            Manager<NotifyManager>.Instance.ShowMessageBox("是否要卸下" + m_EquipConfig.Secretname + "?", "", () =>
            {
                // Sends -1 for the pet's equipment, with the same pet index and uid that SetData
                // stored.
                Manager<PetManager>.Instance.SendPetEquip("卸下装备", -1, m_PetIndex, m_Kuid);
            }, "", "", MessageBoxType.Confirm, null);
        }
    }

    public void SetData(int equipId, string uid, int petIndex)
    {
        m_Kuid = uid;
        m_PetIndex = petIndex;
        // Any id below 1, such as 0 or -1, counts as empty.
        if (equipId < 1)
        {
            m_EquipConfig = null;
            m_Obj_Empty.SetActive(true);
            m_Img_Equip.gameObject.SetActive(false);
            m_Txt_Name.text = "未配置";
        }
        else
        {
            m_Obj_Empty.SetActive(false);
            m_Img_Equip.gameObject.SetActive(true);
            m_EquipConfig = Manager<ConfigManager>.Instance.GetTbItemConfig().GetOrDefault(equipId);
            // When the table has no entry, the config stays null, so a click opens the chooser
            // rather than the unequip prompt.
            if (m_EquipConfig != null)
            {
                Manager<ItemManager>.Instance.LoadSprite(m_Img_Equip, (uint)m_EquipConfig.Imagenumber);
                m_Txt_Name.text = m_EquipConfig.Secretname;
            }
        }
    }

    private void OnInit()
    {
        // The button is read from the collector's own GameObject, so the prefab root must carry
        // the CustomButton.
        m_Button = collector.GetComponent<CustomButton>();
        m_Button.onClick.AddListener(OnClickEquip);
    }

    private void OnClear()
    {
        m_Button = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

   #region Android
   public GameObject m_Obj_Empty;
   public Image m_Img_Equip;
   public TextMeshProUGUI m_Txt_Name;
    #endregion
    public void InitGeneralObjects(GameObject collectorObj)
    {
        var collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
            InitGeneralObjects(collector);
    }

    public ReferenceCollector collector = null;

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;

        UnityEngine.Object[] objs = collector.ReferenceMap;

        {
            m_Obj_Empty = objs[0] as GameObject;
            m_Img_Equip = objs[1] as Image;
            m_Txt_Name = objs[2] as TextMeshProUGUI;
        }

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;

        m_Obj_Empty = null;
        m_Img_Equip = null;
        m_Txt_Name = null;
    }
}
