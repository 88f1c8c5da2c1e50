/*
 * Turns one glyph of ChatManager's emoji sprite asset into a clickable UI image.
 * InitGeneralObjects takes the Image and Button from the collector's own object and hooks the
 * click. SetData then picks the glyph and stores a callback. A click hands that callback the
 * TextMeshPro sprite tag for the glyph index, so it can be inserted into chat text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class Com_Emoji : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/com_emoji.prefab";
    public ReferenceCollector collector;
    private Image m_Image;
    private Button m_Button;
    private	int m_Index;
    private System.Action<string> m_Action;

    private void OnInit()
    {
        this.m_Image = collector.GetComponent<Image>();
        this.m_Button = collector.GetComponent<Button>();
		this.m_Button.onClick.AddListener(this.OnClickEmoji);
    }

    private void OnClear()
    {
        this.m_Image = null;
		// The listener is removed before m_Button is nulled, since the removal needs the button
		// reference.
		this.m_Button.onClick.RemoveListener(this.OnClickEmoji);
        this.m_Button = null;
		this.m_Action = null;
    }

    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        var tmpCollector = collectorObj.GetComponent<ReferenceCollector>();
        if (tmpCollector != null)
        {
            this.InitGeneralObjects(tmpCollector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        var objs = collector.ReferenceMap;
        this.OnInit();
    }

    public void ClearGeneralObjects()
    {
        this.OnClear();
        this.collector = null;
    }

	private void OnClickEmoji()
	{
		// For index 5 this yields "<sprite=5>"; with no callback set, the click does nothing.
		string tmpStr = string.Format("<sprite={0}>",this.m_Index);
		m_Action?.Invoke(tmpStr);
	}
	
	public void SetData(int index,System.Action<string> action)
	{
		this.m_Action = action;
		Texture tmpTex = Manager<ChatManager>.Instance.EmojiAsset.spriteSheet;
		this.m_Index = index;
		TMP_SpriteGlyph tmpSpriteGlyph = Manager<ChatManager>.Instance.EmojiAsset.spriteGlyphTable[index];
		var tmpRect = tmpSpriteGlyph.glyphRect;
		var tmpSpriteRect = new Rect(tmpRect.x,tmpRect.y,tmpRect.width,tmpRect.height);
		// Pixels per unit is the sheet width divided by the glyph width, e.g. a 512-pixel sheet
		// and a 32-pixel glyph give 16; the pivot is centered.
		Sprite tmpSprite = Sprite.Create(tmpTex as Texture2D,tmpSpriteRect,new Vector2(0.5f,0.5f),Manager<ChatManager>.Instance.EmojiAsset.spriteSheet.width / tmpSpriteGlyph.metrics.width);
		this.m_Image.sprite = tmpSprite;
	}
}
