/*
 * Binds one row of a family list and fills it from a Proto_FamilyListInfo. InitGeneralObjects
 * resolves six labels and a badge image from the ReferenceCollector by fixed slot order.
 * SetTempInfo writes through those fields, so it must come after InitGeneralObjects. Besides the
 * text, SetTempInfo swaps the row's own background Image depending on whether the row is the
 * player's own and on index parity.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Com_FamilyListTemplate : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/familypanel/com_familylisttemplate.prefab";

    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Id;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Level;
    public TextMeshProUGUI m_Txt_PeopleNum;
    public TextMeshProUGUI m_Txt_ActiveNum;
    public TextMeshProUGUI m_Txt_State;
    public Image m_Img_Badge;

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
        // Slots 0 to 6 must match the prefab's ReferenceMap in this order: id, name, level, people
        // count, active count, state, badge.
        this.m_Txt_Id = objMap[0] as TextMeshProUGUI;
        this.m_Txt_Name = objMap[1] as TextMeshProUGUI;
        this.m_Txt_Level = objMap[2] as TextMeshProUGUI;
        this.m_Txt_PeopleNum = objMap[3] as TextMeshProUGUI;
        this.m_Txt_ActiveNum = objMap[4] as TextMeshProUGUI;
        this.m_Txt_State = objMap[5] as TextMeshProUGUI;
        this.m_Img_Badge = objMap[6] as Image;
    }

    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Txt_Id = null;
        this.m_Txt_Name = null;
        this.m_Txt_Level = null;
        this.m_Txt_PeopleNum = null;
        this.m_Txt_ActiveNum = null;
        this.m_Txt_State = null;
        this.m_Img_Badge = null;
    }

    public void SetTempInfo(Proto_FamilyListInfo info ,int index , bool isSelf = false)
    {
        this.m_Txt_Id.text = info.Id.ToString();
        this.m_Txt_Name.text = info.Name;
        this.m_Txt_Level.text = info.Level.ToString();
        // Shown as current over maximum. For example, Num 12 and Maxnum 30 gives "12/30".
        this.m_Txt_PeopleNum.text = $"{info.Num}/{info.Maxnum}";
        this.m_Txt_ActiveNum.text = info.Active.ToString();
        // The badge number goes into the sprite file name, so badge 3 loads img_3.png from the
        // family atlas folder.
        this.m_Img_Badge.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", info.Badge));
        // Status 1 selects the first label. Any other value, including 0, selects the second.
        this.m_Txt_State.text = info.Status == 1 ? "招募中" : "停止招募";

        // The background sits on the collector's own GameObject. If that object has no Image, the
        // background step is skipped.
        var imageBg =  this.collector.GetComponent<Image>();
        if (imageBg != null)
        {
            // isSelf wins over parity. Otherwise even indexes get bg_figure_01 and odd ones
            // bg_figure_02, so index 0 uses 01, index 1 uses 02 and the list alternates.
            if (isSelf)
            {
                imageBg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_03.png");
            }
            else if (index % 2 == 0)
            {
                imageBg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_01.png");
            }
            else
            {
                imageBg.LoadSpriteFromProject("assets/res/art/ui/atlastex/Moli_Family/bg_figure_02.png");
            }
        }
    }
}
