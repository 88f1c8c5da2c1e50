// Engine stand-in (not Unity): TMPro TMP_TextInfo and TMP_LinkInfo (line count and <link> tags read off the plain text).
using System.Text.RegularExpressions;

namespace TMPro
{
    public class TMP_TextInfo
    {
        private static readonly Regex s_Tag = new Regex("<[^<>]*>");
        private static readonly Regex s_Link = new Regex("<link=\"?([^\">]*)\"?>(.*?)</link>", RegexOptions.Singleline);

        public TMP_Text textComponent;
        public int characterCount;
        public int spriteCount;
        public int spaceCount;
        public int wordCount;
        public int linkCount;
        public int lineCount;
        public int pageCount;
        public int materialCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }

        internal static string StripTags(string s) { return s_Tag.Replace(s, ""); }

        internal void Parse(TMP_Text t)
        {
            string raw = t.text ?? "";
            string plain = StripTags(raw);
            characterCount = plain.Length;
            // Only '\n' starts a new line here, while TextMeshPro also counts lines made by word
            // wrapping.
            lineCount = plain.Length == 0 ? 0 : plain.Split('\n').Length;
            pageCount = lineCount > 0 ? 1 : 0;
            wordCount = plain.Split(new[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
            MatchCollection m = s_Link.Matches(raw);
            linkCount = m.Count;
            linkInfo = new TMP_LinkInfo[m.Count];
            for (int i = 0; i < m.Count; i++)
            {
                // The indices point into the raw text, tags included, and hashCode is
                // string.GetHashCode of the ID. TextMeshPro indexes its parsed characters and uses
                // its own hash.
                linkInfo[i] = new TMP_LinkInfo
                {
                    textComponent = t,
                    hashCode = m[i].Groups[1].Value.GetHashCode(),
                    linkIdFirstCharacterIndex = m[i].Groups[1].Index,
                    linkIdLength = m[i].Groups[1].Length,
                    linkTextfirstCharacterIndex = m[i].Groups[2].Index,
                    linkTextLength = m[i].Groups[2].Length,
                };
            }
        }
    }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int hashCode;
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() { return textComponent == null ? string.Empty : textComponent.text.Substring(linkIdFirstCharacterIndex, linkIdLength); }
        public string GetLinkText() { return textComponent == null ? string.Empty : textComponent.text.Substring(linkTextfirstCharacterIndex, linkTextLength); }
    }
}
