/*
 * Shows one award entry as an icon with a count, and on click opens item details for that award.
 * InitGeneralObjects binds the icon and text from the collector by index, then OnInit attaches the
 * click handler. SetData stores the award and picks the icon source from the item type: type 1024
 * loads a project atlas sprite named by Grano, and other types load asynchronously by Grano. The
 * click handler reads the stored award, so SetData must run before the button is pressed.
 */
using UnityEngine;

public class Com_TreasureTemplate : IUIGeneral
{ 
    public const string RESPATH = "assets/res/prefabs/ui/panels/activitypanel/com_treasuretemplate.prefab";

    public ReferenceCollector collector;

    public UnityEngine.UI.Image m_Img_Icon;   // 图片1
    public TMPro.TextMeshProUGUI m_Txt_Num;   // 文本

    private CustomButton m_Btn;

    private Proto_AwardData m_data;

    void OnInit()
    {
        // The button is taken from the collector's own GameObject, so the prefab root must carry a
        // CustomButton.
        m_Btn = collector.gameObject.GetComponent<CustomButton>();
        m_Btn.onClick.AddListener(OnClickBtnCallback);
    }

    void OnClear()
    {
        m_data = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }
    
    public void InitGeneralObjects(UnityEngine.GameObject collectorObj)
    {
        ReferenceCollector temp = collectorObj.GetComponent<ReferenceCollector>();
        if(temp != null) 
        {
            this.InitGeneralObjects(temp);                
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = this.collector.ReferenceMap;
        // Indices follow the prefab's reference list order: 0 is the icon and 1 is the count text.
        this.m_Img_Icon = objs[0] as UnityEngine.UI.Image;
        this.m_Txt_Num = objs[1] as TMPro.TextMeshProUGUI;
        
        this.OnInit();
    }    

    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
        this.m_Img_Icon = null;
        this.m_Txt_Num = null;
    }

    public void SetData(Proto_AwardData rData)
    {
        m_data = rData;

        if (rData.Item.Type == 1024)
        {
            // Only this branch resizes the image to the sprite's native size.
            this.m_Img_Icon.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/item/{0}.png", rData.Item.Grano), null, false, true).SetNativeSize();
        }
        else
        {
            ExternalAbManager.LoadSpriteAsync(m_Img_Icon, (uint)rData.Item.Grano);
        }
        this.m_Txt_Num.text = rData.Count.ToString();
    }

    void OnClickBtnCallback()
    {
        Manager<ItemManager>.Instance.ShowItemTemplate(m_data.Item.Id, 
            new Vector2(-180f, 0), 
            new Vector2(0.5f, 0.5f),
            new Vector2(0.5f, 0.5f),
            new Vector2(0.5f, 0.5f),
            null, false);
    }
}
