// Engine stand-in (not Unity): TMPro TMP_Text, TextMeshProUGUI and TextMeshPro (text kept as a plain string).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        private TMP_TextInfo m_TextInfo;

        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public TMP_FontAsset font { get; set; }
        public virtual Material fontSharedMaterial { get; set; }
        public virtual Material fontMaterial { get { return fontSharedMaterial; } set { fontSharedMaterial = value; } }
        /// <summary>Unset in a prefab view, a blank sprite asset (art is a placeholder), as the panels' emoji text expects.</summary>
        public TMP_SpriteAsset spriteAsset { get { return m_spriteAsset != null ? m_spriteAsset : (m_spriteAsset = new TMP_SpriteAsset()); } set { m_spriteAsset = value; } }
        [SerializeField] protected TMP_SpriteAsset m_spriteAsset;
        [SerializeField] protected float m_fontSize = 36f;
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; }
        public bool enableAutoSizing { get; set; }
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        /// <summary>
        /// Always false in this stub, while TextMeshPro reports whether the laid-out text exceeds
        /// its rect.
        /// </summary>
        public bool isTextOverflowing { get { return false; } }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleLines { get; set; } = 99999;
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public Vector4 margin { get; set; }
        public bool havePropertiesChanged { get; set; }
        public virtual float preferredWidth { get { return GetPreferredValues().x; } }
        public virtual float preferredHeight { get { return GetPreferredValues().y; } }

        /// <summary>Lines and links of the current text; rebuilt on every read.</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_TextInfo == null) m_TextInfo = new TMP_TextInfo(this);
                m_TextInfo.Parse(this);
                return m_TextInfo;
            }
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }
        /// <summary>
        /// Does nothing here, whereas TextMeshPro rebuilds the mesh and text info; in this stub
        /// textInfo is reparsed on each read.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
        public virtual void UpdateMeshPadding() { }
        public string GetParsedText() { return TMP_TextInfo.StripTags(m_text); }

        public Vector2 GetPreferredValues() { return GetPreferredValues(m_text, float.PositiveInfinity, float.PositiveInfinity); }
        public Vector2 GetPreferredValues(float width, float height) { return GetPreferredValues(m_text, width, height); }
        public Vector2 GetPreferredValues(string text) { return GetPreferredValues(text, float.PositiveInfinity, float.PositiveInfinity); }
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            string[] lines = TMP_TextInfo.StripTags(text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) if (l.Length > longest) longest = l.Length;
            // This is a rough estimate, not font metrics: half the font size per character of the
            // longest tag-free line, capped at the given width, and one font size per line. For
            // "ab\nxyz" at size 36 the result is (54, 72).
            return new Vector2(Mathf.Min(longest * fontSize * 0.5f, width), lines.Length * fontSize);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }
}
