/*
 * Shows a player-style avatar: a head icon, a background and frame picked by frame id, a level
 * label, and optional name and VIP marks. Each SetData overload turns one source record into a
 * head id and frame/level pair, then passes them to SetHead and SetBox. The entity overload
 * branches on entity type, so character, bus, vendor and any other type each get a different look.
 * The widgets come from the collector's reference map by index, and the button is taken from the
 * collector's root.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 玩家头像Hotfix
/// </summary>
public class Com_PlayerHead : IUIGeneral
{
    public CustomButton button;

    public ReferenceCollector collector;
    public Image m_Img_bg;
    public Image m_Img_Icon;
    public Image m_Img_Box;
    public TextMeshProUGUI m_Txt_Level;
    public GameObject m_Obj_Select;
    public TextMeshProUGUI m_Txt_Name;
    public GameObject m_Obj_Vip;

    /// <summary>
    /// Toggles the whole root object, not just the images.
    /// </summary>
    public void SetVisible(bool flg)
    {
        collector.gameObject.SetActive(flg);
    }

    public void SetData(PlayerData info)
    {
        // The stored avatar id is reduced by 2 before lookup, as in the other character-style
        // overloads.
        SetHead(info.avatarID - 2);
        SetBox(info.headID,info.level);
    }

    public void SetData(Proto_PlayerInfo info)
    {
        SetHead(info.Head - 2);
        SetBox(info.HeadFrame,info.Level);
    }

    public void ShowVip(bool show)
    {
        m_Obj_Vip.SetActive(show);
    }
    
    public void SetData(CharacterData info)
    {
        SetHead((int)info.headId - 2);
        SetBox(info.headFrame,info.level);
        // Only this overload writes the name text; the others leave it as it was.
        m_Txt_Name.text = info.name;
    }

    public void SetData(MyEntity info)
    {
        if (info.entityType == EntityType.Character)
        {
            SetHead((int)info.avatarID - 2);
            SetBox(info.headFrame,info.level);
        }
        else if (info.entityType == EntityType.Bus)
        {
            // Bus avatars use the id as is, with no offset, and get the level-0 frame 0.
            SetHead((int)info.avatarID);
            SetBox(0,0);
        }
        else if (info.entityType == EntityType.Vender)
        {
            // Level 1 picks the first stall image; any other level picks the second.
            var n = info.level == 1 ? "btn_stall_1" : "btn_stall_2";
            var v = $"assets/res/art/ui/atlastex/moli_main/{n}.png";
            SetHead(v);
            SetBox(0,0);
        }
        else
        {
            // Unknown entity types hide all three images.
            SetEmpty();
        }
    }

    public void SetHead(int icon)
    {
        // Ids from 104998 to 105421 inclusive are moved down by 5000 before any other check, so
        // 105000 becomes 100000.
        if (icon >= 104998 && icon <= 105421) icon -= 5000; //冲突处理
        // A zero or negative id, including one made negative by the offset of 2, hides the icon
        // rather than loading anything.
        if (icon <= 0)
        {
            m_Img_Icon.enabled = false;
            return;
        }
        // The current sprite is cleared before the new icon is requested.
        SpriteLoader.Get(m_Img_Icon.gameObject).SetToNull();
        Manager<ResourceManagerHotfix>.Instance.SetPlayerHeadIcon(m_Img_Icon,(uint)icon);
        m_Img_Icon.enabled = true;
    }

    public void SetBox(int icon,int level)
    {
        // Both images are re-enabled, which undoes an earlier SetEmpty.
        m_Img_Box.enabled = true;
        m_Img_bg.enabled = true;
        m_Img_bg.LoadSpriteFromProject($"assets/res/art/ui/atlastex/moli_headbox/bg_{icon}.png");
        // Level 0 selects a frame file with a leading "0" and blanks the level text; for example
        // icon 3 loads "03.png" at level 0 but "3.png" with text "5" at level 5.
        if (level == 0)
        {
            m_Txt_Level.text = "";
            m_Img_Box.LoadSpriteFromProject($"assets/res/art/ui/atlastex/moli_headbox/0{icon}.png");
        }
        else
        {
            m_Txt_Level.text = level.ToString();
            m_Img_Box.LoadSpriteFromProject($"assets/res/art/ui/atlastex/moli_headbox/{icon}.png");
        }
    }

    /// <summary>
    /// Unlike the id overload, this leaves the background and level text unchanged.
    /// </summary>
    public void SetBox(string url)
    {
        m_Img_Box.enabled = true;
        m_Img_Box.LoadSpriteFromProject(url);
    }

    public void SetHead(string url)
    {
        m_Img_Icon.LoadSpriteFromProject(url);
        // The sprite is checked right after the load call, and the icon is hidden when none is
        // assigned at that point.
        if (m_Img_Icon.sprite == null)
        {
            m_Img_Icon.enabled = false;
            return;
        }
        m_Img_Icon.enabled = true;
    }
    
    public void SetEmpty()
    {
        // Only the images are hidden; level text, name and VIP mark keep their state.
        m_Img_bg.enabled = false;
        m_Img_Icon.enabled = false;
        m_Img_Box.enabled = false;
    }

    private void OnInit()
    {
        // The button is the component on the collector's own GameObject and may be null if it has
        // none.
        button = collector.gameObject.GetComponent<CustomButton>();
    }

    private void OnClear()
    {
        button = null;
    }

    public const string RESPATH = "assets/res/prefabs/ui/common/old/com_playerhead.prefab";

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector referenceCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (referenceCollector != null)
        {
            InitGeneralObjects(referenceCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        UnityEngine.Object[] referenceMap = collector.ReferenceMap;
        m_Img_bg = referenceMap[0] as Image;
        m_Img_Icon = referenceMap[1] as Image;
        m_Img_Box = referenceMap[2] as Image;
        m_Txt_Level = referenceMap[3] as TextMeshProUGUI;
        m_Obj_Select = referenceMap[4] as GameObject;
        m_Txt_Name = referenceMap[5] as TextMeshProUGUI;
        m_Obj_Vip = referenceMap[6] as GameObject;
        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_bg = null;
        m_Img_Icon = null;
        m_Img_Box = null;
        m_Txt_Level = null;
        m_Obj_Select = null;
        m_Txt_Name = null;
        m_Obj_Vip = null;
    }
}
