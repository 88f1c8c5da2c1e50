/*
 * Wraps a UI node set as an entity that shows a character model with a name, title, family badge
 * and halo over it. The constructor builds the display system. When a HUD root exists, it also
 * measures the HUD offset once and re-places the HUD whenever the character or ride changes. The
 * Set*Data methods each fill the display from a different data source, and only SetPlayerData also
 * writes the name, title and badge. OnDestroy removes the handlers under the same condition that
 * added them.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using cfg;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System.IO;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

public class UICharacterEntity : ECSEntity
{
    UICharacterUINodes mCharacterUINodes;
    public UICharacterDisplay UIDisplaySys { get; private set; }
    public HaloSystem haloSys { get; private set; }
    private bool isShowTitleBack = false;

    private float hudOffsetY;
    private Vector3 characterRootScale;

    public UICharacterEntity(UICharacterUINodes characterUINodes) : base()
    {
        mCharacterUINodes = characterUINodes;

        UIDisplaySys = UICharacterDisplay.Create(mCharacterUINodes.uiCharacterDisplay, true, this);

        // Scale is captured once, and onDisplayChange multiplies the display height by its y so
        // the HUD follows the model in local units.
        characterRootScale = mCharacterUINodes.uiCharacterDisplay.collector.transform.localScale;

        hudOffsetY=0;

        if(mCharacterUINodes.hudRoot!=null)
        {
            UIDisplaySys.OnCharacterChange += onDisplayChange;
            UIDisplaySys.OnRideChange += onDisplayChange;

            // This is the vertical distance from the model root to the HUD's parent, taken at
            // construction. onDisplayChange adds it to the scaled height.
            hudOffsetY = Util.GetTransformToTargetPos(mCharacterUINodes.uiCharacterDisplay.collector.transform,mCharacterUINodes.hudRoot.parent).y;
        }
    }

    public void SetPlayerData(PlayerData data)
    {
        // The material name comes from config, and the outline is only turned on when such a
        // config exists.
        var hasMatConfig = EntityFactory.GetPlayerAniMatConfig((int)data.animationDataID, out var matName);
        UIDisplaySys.SetCharacter(data.animationDataID, data.weaponsAnimid, data.baseAnimid, matName);
        UIDisplaySys.SetOutline(hasMatConfig);
        UIDisplaySys.SetAccessory((int)data.headDress);
        UIDisplaySys.SetRide((uint)data.RideSkinGrano);
        showName(data.name, new Color(50 / 255f, 1, 2 / 255f));
        showTitle(data.titleName, data.titleID);
        showBadge(data.familyBadge);
        UIDisplaySys.SetHalo(data.RoleHole);
    }

    public void SetCharacterData(CharacterData data)
    {
        var hasMatConfig = EntityFactory.GetPlayerAniMatConfig((int)data.animationDataID, out var matName);
        // Weapon and base animation ids are passed as 0 here, unlike the player data path.
        UIDisplaySys.SetCharacter(data.animationDataID, 0, 0, matName);
        UIDisplaySys.SetAccessory((int)data.AccesoryNo);
        UIDisplaySys.SetRide((uint)data.RideSkinGrano);
        UIDisplaySys.SetOutline(hasMatConfig);
        UIDisplaySys.SetHalo(data.roleHole);
    }

    public void SetPetData(PetData data)
    {
        string matName = "";
        bool hasMatConfig = EntityFactory.GetAniMatConfig(data, out matName);
        UIDisplaySys.SetCharacter((uint)data.data.AnimationDataID, 0, 0, matName);
        UIDisplaySys.SetOutline(hasMatConfig);
        UIDisplaySys.SetHalo(data.data.Halo);
    }

    public void SetData(int animationId, bool isPerfectPet = false, int halo = -1)
    {
        UIDisplaySys.SetCharacter((uint)animationId);
        UIDisplaySys.SetOutline(isPerfectPet);
        UIDisplaySys.SetHalo(halo);
    }

    public void SetRoleData(int animationId, string mat = "", int halo = -1)
    {
        UIDisplaySys.SetCharacter((uint)animationId, 0, 0, mat);
        // A material name implies the outline, so an empty or null mat leaves the outline off.
        UIDisplaySys.SetOutline(!string.IsNullOrEmpty(mat));
        UIDisplaySys.SetHalo(halo);
    }

    public void SetPlayerInfoData(Proto_PlayerInfo info)
    {
        UIDisplaySys.SetCharacter((uint)info.Grano);
        // The name text is set without the colour or repositioning that showName applies.
        if (mCharacterUINodes.txtCharacterName != null) mCharacterUINodes.txtCharacterName.text = info.Name;
    }

    private void onDisplayChange()
    {
        var localPos = mCharacterUINodes.hudRoot.localPosition;
        // For example, height 2, scale y 100 and offset 30 give a HUD y of 230. The x and z values
        // are kept.
        localPos.y = UIDisplaySys.GetHeight() * characterRootScale.y + hudOffsetY;
        mCharacterUINodes.hudRoot.localPosition = localPos;
    }
    #region 名字及称号显示
    private void showName(string name, Color color)
    {
        if (mCharacterUINodes.txtCharacterName == null) return;
        mCharacterUINodes.txtCharacterName.text = name;
        mCharacterUINodes.txtCharacterName.color = color;
        SetNamePos();
    }
    private void showBadge(int badgeNo)
    {
        // With no image node there is no badge. A badge number of 0 or below hides it, and any
        // other number loads the sprite by that number.
        if (mCharacterUINodes.imgBadge == null) return;
        if (badgeNo > 0)
        {
            mCharacterUINodes.imgBadge.gameObject.SetActive(true);
            mCharacterUINodes.imgBadge.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", badgeNo), null);
        }
        else
        {
            mCharacterUINodes.imgBadge.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 显示称号
    /// </summary>
    /// <param name="text">称号名字</param>
    /// <param name="back">背景衬底后端Id</param>
    private void showTitle(string text, int back)
    {
        if (mCharacterUINodes.imgTitleBg == null || mCharacterUINodes.txtTitleName == null) return;
        var t1 = GameConfig.systemConfig.displayNameSwitch;
        // The title is hidden when the text is blank or the display switch is below 2. The
        // position is still reset so the name lines up with no title.
        if (string.IsNullOrWhiteSpace(text) || t1 < 2)
        {
            mCharacterUINodes.imgTitleBg.enabled = false;
            mCharacterUINodes.txtTitleName.text = string.Empty;
            isShowTitleBack = false;
            SetTitleBackPos();
            return;
        }
        mCharacterUINodes.txtTitleName.text = text;
        if (back > 0)
        {
            mCharacterUINodes.imgTitleBg.enabled = true;
            mCharacterUINodes.imgTitleBg.LoadSpriteFromProject(string.Format("assets/res/art/ui/atlastex/title/{0}.png", back), null);
            var t = mCharacterUINodes.imgTitleBg.GetComponent<HorizontalLayoutGroup>();
            // Padding comes from a width config keyed by the same background id, so each
            // background id used here needs an entry there.
            var t2 = Manager<ConfigManager>.Instance.GetTbTitleBackgroundWidthConfig().DataMap[back];
            t.padding.left = t2.LeftWidth;
            t.padding.right = t2.RightWidth;
            isShowTitleBack = true;
        }
        else
        {
            mCharacterUINodes.imgTitleBg.enabled = false;
            isShowTitleBack = false;
        }
        SetTitleBackPos();
    }
    /// <summary>
    /// 称号位置调整
    /// </summary>
    private void SetTitleBackPos()
    {
        if (mCharacterUINodes.imgTitleBg == null || mCharacterUINodes.txtTitleName == null || mCharacterUINodes.titlePos == null) return;
        // With a background shown, the title row sits at y 38; otherwise it sits at 28. The x
        // value is kept.
        if (isShowTitleBack)
            mCharacterUINodes.titlePos.localPosition = new Vector2(mCharacterUINodes.titlePos.localPosition.x, 38);
        else
            mCharacterUINodes.titlePos.localPosition = new Vector2(mCharacterUINodes.titlePos.localPosition.x, 28);
        SetNamePos();
    }

    /// <summary>
    /// 名称位置调整
    /// </summary>
    private void SetNamePos()
    {
        if (mCharacterUINodes.txtCharacterName != null && mCharacterUINodes.namePos != null)
        {
            // The name is always placed at y 5, whatever the title state.
            mCharacterUINodes.namePos.localPosition = new Vector2(mCharacterUINodes.namePos.localPosition.x, 5);
        }
    }

    #endregion


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // This uses the same condition as the subscription in the constructor, so handlers are
        // only removed if they were added.
        if(mCharacterUINodes.hudRoot!=null)
        {
            UIDisplaySys.OnCharacterChange -= onDisplayChange;
            UIDisplaySys.OnRideChange -= onDisplayChange;
        }

        // The node set is destroyed after unsubscribing, and the fields are cleared so the entity
        // holds no display afterwards.
        mCharacterUINodes.Destroy();
        isShowTitleBack = false;
        haloSys = null;
        UIDisplaySys = null;
    }
}
