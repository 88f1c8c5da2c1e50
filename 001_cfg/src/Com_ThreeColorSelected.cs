/*
 * Fills one entry card with a name, level, HP and MP text, a health icon, and either the captain
 * or the follow icon, from one of three data shapes. The grey and white objects are switched as a
 * pair by a type value. The health sprite comes from PetManager.GetHealthyStatus for the entry's
 * Injury. The Toggle is taken from the collector's own GameObject after the referenced fields are
 * bound.
 */
using DG.Tweening;
using Net;
using UnityEngine;
using UnityEngine.UI;

public class Com_ThreeColorSelected : IUIGeneral
{
    #region 界面组件
    public const string RESPATH = "assets/res/prefabs/ui/panels/backpackpanel/com_threecolorselected.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_White;
    public GameObject m_Obj_Grey;
    public Image m_Img_Selected;
    public Image m_Img_Captain;
    public Image m_Img_Follow;
    public TMPro.TextMeshProUGUI m_Txt_Name;
    public TMPro.TextMeshProUGUI m_Txt_Level;
    public TMPro.TextMeshProUGUI m_Txt_Hp;
    public TMPro.TextMeshProUGUI m_Txt_Mp;
    public Image m_Img_healthyflag;
    public Toggle toggle;

    private void OnInit()
    {
        toggle = collector.gameObject.GetComponent<Toggle>();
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
    /// ReferenceMap is read by position, so these ten assignments must follow the prefab's
    /// reference order before OnInit looks up the Toggle.
    /// </summary>
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var index = 0;
        var objs = collector.ReferenceMap;
        m_Obj_White = objs[index] as GameObject; index++;
        m_Obj_Grey = objs[index] as GameObject; index++;
        m_Img_Selected = objs[index] as Image; index++;
        m_Img_Captain = objs[index] as Image; index++;
        m_Img_Follow = objs[index] as Image; index++;
        m_Txt_Name = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Txt_Level = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Txt_Hp = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Txt_Mp = objs[index] as TMPro.TextMeshProUGUI; index++;
        m_Img_healthyflag = objs[index] as Image; index++;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        m_Obj_White = null;
        m_Obj_Grey = null;
        m_Img_Selected = null;
        m_Img_Captain = null;
        m_Img_Follow = null;
        m_Txt_Name = null;
        m_Txt_Level = null;
        m_Txt_Hp = null;
        m_Txt_Mp = null;
        m_Img_healthyflag = null;
    }

    #endregion
    /// <summary>
    /// The player form always shows the grey object and the captain icon. The HP and MP text use
    /// Hp/Maxhp and Fp/Maxfp, so Hp 30 with Maxhp 100 shows "Hp:30/100".
    /// </summary>
    public void SetData(Proto_BackpackData player)
    {
        m_Obj_Grey.SetActive(true);
        m_Obj_White.SetActive(false);
        m_Txt_Name.text = player.Name;
        m_Txt_Level.text = $"LV.{player.Lv}";
        m_Txt_Hp.text = $"Hp:{player.Hp}/{player.Maxhp}";
        m_Txt_Mp.text = $"Mp:{player.Fp}/{player.Maxfp}";
        m_Img_Captain.gameObject.SetActive(true);
        m_Img_Follow.gameObject.SetActive(false);
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(player.Injury), null, false, true);
    }

    /// <summary>
    /// A type of 0 shows the grey object and 1 shows the white one, while any other value, such as
    /// 2, hides both. Pets always show the follow icon instead of the captain icon.
    /// </summary>
    public void SetData(Proto_BackpackDataPet pet, int type)
    {
        m_Obj_Grey.SetActive(type == 0);
        m_Obj_White.SetActive(type == 1);
        m_Txt_Name.text = pet.Name;
        m_Txt_Level.text = $"LV.{pet.Lv}";
        m_Txt_Hp.text = $"Hp:{pet.Hp}/{pet.Maxhp}";
        m_Txt_Mp.text = $"Mp:{pet.Fp}/{pet.Maxfp}";
        m_Img_Captain.gameObject.SetActive(false);
        m_Img_Follow.gameObject.SetActive(true);
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(pet.Injury), null, false, true);
    }
    /// <summary>
    /// isPlayer chooses between the captain and follow icons. This form reads Mp and Maxmp where
    /// the other two read Fp and Maxfp.
    /// </summary>
    public void SetData(Proto_ObjInfo info, int type, bool isPlayer)
    {
        m_Obj_Grey.SetActive(type == 0);
        m_Obj_White.SetActive(type == 1);
        m_Txt_Name.text = info.Name;
        m_Txt_Level.text = $"LV.{info.Lv}";
        m_Txt_Hp.text = $"Hp:{info.Hp}/{info.Maxhp}";
        m_Txt_Mp.text = $"Mp:{info.Mp}/{info.Maxmp}";
        m_Img_Captain.gameObject.SetActive(isPlayer);
        m_Img_Follow.gameObject.SetActive(!isPlayer);
        m_Img_healthyflag.LoadSpriteFromProject(Manager<PetManager>.Instance.GetHealthyStatus(info.Injury), null, false, true);
    }
}
