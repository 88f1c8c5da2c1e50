/*
 * Manages a map character's overhead extras: a family badge, a title line with an optional
 * backdrop sprite, a viewed marker and occlusion-show effects on the body, name and title.
 * ShowTitle records in showTitle which title parts exist and sets characterEffectTopOffect for
 * callers. SetTitleVisable later toggles only those recorded parts. Both methods finish with
 * RefreshTitleBackPos, which positions the backdrop. OpenOcclusionShowEffect and
 * CloseOcclusionShowEffect work as a pair, and the close also runs on destroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterUI : EntityUIBase
{
    [SerializeField]
    private Image titleBackground;

    [SerializeField]
    private TextMeshProUGUI titleText;

    [SerializeField]
    private GameObject hasView;
    
    private RenderOcclusionShowEffect selfOccEff;
    private TMPOcclusionShowEffect nameOccEff;
    private TMPOcclusionShowEffect titleOccEff;
    private Hotfix.Core.MEventHandle positionChangeHandle;
    /// <summary>
    /// Chosen by ShowTitle: 0 without a title, 10 for text only, 20 with a backdrop.
    /// </summary>
    private int characterEffectTopOffect;
    public void ShowBadge(int badgeNo)
    {
        // A positive badge number maps to an atlas sprite, e.g. 3 loads img_3.png. Zero or a
        // negative number hides the badge.
        if (badgeNo > 0)
        {
            badge.gameObject.SetActive(true);
            string path = string.Format("assets/res/art/ui/atlastex/family/img_{0}.png", badgeNo);
            badge.LoadSpriteFromProject(path);
        }
        else
        {
            badge.gameObject.SetActive(false);
        }
    }

    public int GetCharacterEffectTopOffect()
    {
        return characterEffectTopOffect;
    }

    public void SetTitleVisable(bool visable)
    {
        // The showTitle flags gate each part, so a missing title or backdrop is never switched on
        // here.
        if (titleText != null && showTitle.HasFlag(EShowTile.TITLE))
        {
            titleText.gameObject.SetActive(visable);
            //输入框的昵称在最底层  头顶的昵称挡在输入框的昵称上面
            MonoSingleton<UINodesManager>._instance.charactorUI.SetAsLastSibling();
        }

        if (titleBackground != null && showTitle.HasFlag(EShowTile.BOX))
        {
            titleBackground.enabled = visable;
            MonoSingleton<UINodesManager>._instance.charactorUI.SetAsLastSibling();
        }

        RefreshTitleBackPos();
    }

    private void RefreshTitleBackPos()
    {
        // Acts only while the title text is active. It moves the backdrop to local y 27 when it is
        // enabled with a sprite, otherwise to 22, and keeps x.
        if (titleText != null && titleText.gameObject.activeSelf)
        {
            RectTransform titlebackgroundRectTransform = titleBackground.GetComponent<RectTransform>();
            if (titleBackground.enabled && titleBackground.sprite != null)
            {
                titlebackgroundRectTransform.localPosition = new Vector2(titlebackgroundRectTransform.localPosition.x, 27);
            }
            else
            {
                titlebackgroundRectTransform.localPosition = new Vector2(titlebackgroundRectTransform.localPosition.x, 22);
            }
        }
    }

    public void ShowTitle(string text, string back)
    {
        // A displayNameSwitch above 1 lets the title show. Otherwise it is prepared but stays
        // hidden until SetTitleVisable.
        var type = GameConfig.systemConfig.displayNameSwitch;
        // Cleared before rebuilding so flags from the previous title do not linger.
        showTitle = EShowTile.NONE;
        if (string.IsNullOrWhiteSpace(text))
        {
            titleBackground.enabled = false;
            titleText.gameObject.SetActive(false);
            characterEffectTopOffect = 0;
        }
        else
        {
            showTitle |= EShowTile.TITLE;
            titleText.text = text;
            titleText.gameObject.SetActive(type > 1);
            if (string.IsNullOrWhiteSpace(back))
            {
                titleBackground.enabled = false;
                characterEffectTopOffect = 10;
            }
            else
            {

                showTitle |= EShowTile.BOX;
                titleBackground.enabled = type > 1;

                // The backdrop name is both the sprite file name and, through ToInt, the key into
                // the width config. With no config entry, the previous padding stays.
                titleBackground.LoadSpriteFromProject("assets/res/art/ui/atlastex/title/" + back + ".png");

                HorizontalLayoutGroup lg = titleBackground.GetComponent<HorizontalLayoutGroup>();
                if (Manager<cfg.ConfigManager>.Instance.GetTbTitleBackgroundWidthConfig().DataMap.
                    TryGetValue(back.ToInt(), out cfg.Title.TitleBackgroundWidthConfig tb))
                {
                    lg.padding.left = tb.LeftWidth;
                    lg.padding.right = tb.RightWidth;
                }

                characterEffectTopOffect = 20;
            }
        }

        RefreshTitleBackPos();
    }

    /// <summary>
    /// Each effect is created only once, so repeated calls add nothing. The body effect needs a
    /// MeshRenderer on this object. The position listener needs owner, so SetOwner must have run
    /// first. It refreshes the name and title render commands whenever the owner moves.
    /// </summary>
    public void OpenOcclusionShowEffect()
    {
        if (selfOccEff == null && gameObject.GetComponent<MeshRenderer>() != null)
        {
            selfOccEff = RenderOcclusionShowEffect.Get(gameObject);
            selfOccEff.SetRenderState(MonoSingleton<CameraManager>.instance.MainCamera , UnityEngine.Rendering.CameraEvent.AfterForwardAlpha, 1);
        }
        if (nameOccEff == null && nameLabel != null)
        {
            nameOccEff = TMPOcclusionShowEffect.Get(nameLabel.gameObject);
            nameOccEff.SetRenderState(MonoSingleton<CameraManager>.instance.MainCamera, UnityEngine.Rendering.CameraEvent.AfterForwardAlpha, 1, false);
        }
        if (titleOccEff == null && titleText != null)
        {
            titleOccEff = TMPOcclusionShowEffect.Get(titleText.gameObject);
            titleOccEff.SetRenderState(MonoSingleton<CameraManager>.instance.MainCamera, UnityEngine.Rendering.CameraEvent.AfterForwardAlpha, 1, false);
        }
        if (positionChangeHandle == null)
        {
            positionChangeHandle = owner.AddPositionListener(onPositionChange);
        }
    }

    public void CloseOcclusionShowEffect()
    {
        // Destroys the components, releases the position listener and clears each field, so a
        // later Open can recreate them.
        if (selfOccEff != null)
        {
            GameObject.Destroy(selfOccEff);
            selfOccEff = null;
        }
        if (nameOccEff != null)
        {
            GameObject.Destroy(nameOccEff);
            nameOccEff = null;
        }
        if (titleOccEff != null)
        {
            GameObject.Destroy(titleOccEff);
            titleOccEff = null;
        }
        if (positionChangeHandle != null)
        {
            positionChangeHandle.Destroy();
            positionChangeHandle = null;
        }
    }

    private void onPositionChange(Vector2 pos)
    {
        nameOccEff?.RefreshRenderCmd();
        titleOccEff?.RefreshRenderCmd();
    }

    public void SetHasViewed()
    {
        if(hasView != null)
            hasView.SetActive(true);
    }

    public void CloseHasViewed()
    {
        if (hasView != null)
            hasView.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Occlusion effects and the listener are released before the serialized references are
        // dropped.
        CloseOcclusionShowEffect();
        titleBackground = null;
        titleText = null;
        hasView = null;
    }
}
