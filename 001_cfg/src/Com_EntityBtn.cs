/*
 * Binds one entity row button from a prefab and forwards clicks on it. InitGeneralObjects reads
 * the icon image and name label from the ReferenceCollector by fixed slot, then hooks a click
 * listener on the collector's CustomButton. SetData stores an entity and a callback, picks an icon
 * sprite by entity type and writes the name. A click then hands the stored entity to that
 * callback. ClearGeneralObjects removes the listener and drops every reference, so it has to
 * follow InitGeneralObjects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class Com_EntityBtn : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/entityinteractionpanel/com_entitybtn.prefab";

    public ReferenceCollector collector;
    public Image m_Img_Icon;
    public TextMeshProUGUI m_Txt_Name;

    CustomButton button;
    MyEntity m_Info;
    Action<MyEntity> m_Callback;

    /// <summary>
    /// Runs at the end of InitGeneralObjects, after collector is set, because it fetches the
    /// CustomButton from the collector's GameObject.
    /// </summary>
    void OnInit()
    {
        this.button = collector.gameObject.GetComponent<CustomButton>();
        button.onClick.AddListener(OnClickBtn);
    }

    void OnClear()
    {
        // Removes the same listener OnInit added, so a prior InitGeneralObjects is required for
        // button to be non-null.
        button.onClick.RemoveListener(OnClickBtn);
        this.button = null;
        this.m_Callback = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var res = collectorObj.GetComponent<ReferenceCollector>();
        if (res != null)
        {
            InitGeneralObjects(res);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objMap = collector.ReferenceMap;
        // Slot order in ReferenceMap is fixed: index 0 must be the icon Image and index 1 the name
        // label. An `as` cast on the wrong component type leaves the field null.
        this.m_Img_Icon = objMap[0] as Image;
        this.m_Txt_Name = objMap[1] as TextMeshProUGUI;
        
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        this.collector = null;
        this.m_Img_Icon = null;
        this.m_Txt_Name = null;
    }

    void OnClickBtn()
    {
        // m_Callback is null until SetData runs, so a click before then does nothing.
        this.m_Callback?.Invoke(m_Info);
    }

    public void SetData(MyEntity info , Action<MyEntity> _callback )
    {
        this.m_Callback = _callback;
        this.m_Info = info;

        // Bus reuses the Character sprite. Any other type hides the icon instead of keeping the
        // previous sprite, which matters because Com_Entitys reuses one wrapper per cell object
        // for different entities.
        switch (info.entityType)
        {
            case EntityType.Character:
                m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/com_img_self.png");
                m_Img_Icon.enabled=true;
                break;
            case EntityType.Vender:
                m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/com_img_stall.png");
                m_Img_Icon.enabled=true;
                break;
            case EntityType.Item:
                m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/com_img_item.png"); 
                m_Img_Icon.enabled=true;
                break;
            case EntityType.Pet:
                m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/com_img_pet.png");
                m_Img_Icon.enabled=true;
                break;
            case EntityType.Bus:
                m_Img_Icon.LoadSpriteFromProject("assets/res/art/ui/atlastex/common_moli/com_img_self.png");
                m_Img_Icon.enabled=true;
                break;
            default:
                m_Img_Icon.enabled=false;
                break;
        }
        m_Txt_Name.text = info.name;
    }
}
