// Engine stand-in (not Unity): TMPro TMP_TextUtilities — which <link> of a text lies under a screen point. Headless
// layout: the plain text (tags left out) runs on one line from the text's position, one unit a character.
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        /// <summary>The index of the link (textInfo.linkInfo) under the point, or -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector2 origin = RectTransformUtility.WorldToScreenPoint(camera, text.transform.position);
            int at = Mathf.FloorToInt(position.x - origin.x);
            TMP_LinkInfo[] links = text.textInfo.linkInfo;
            for (int i = 0; i < links.Length; i++)
            {
                int first = PlainIndex(text.text, links[i].linkTextfirstCharacterIndex);
                if (at >= first && at < PlainIndex(text.text, links[i].linkTextfirstCharacterIndex + links[i].linkTextLength))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The screen point of the middle of a link's first character (how the player clicks a link).</summary>
        public static Vector2 LinkPoint(TMP_Text text, int link, Camera camera)
        {
            Vector2 origin = RectTransformUtility.WorldToScreenPoint(camera, text.transform.position);
            return origin + new Vector2(PlainIndex(text.text, text.textInfo.linkInfo[link].linkTextfirstCharacterIndex) + 0.5f, 0);
        }

        /// <summary>How many characters of the raw text before index are shown (not inside a tag).</summary>
        private static int PlainIndex(string raw, int index)
        {
            return TMP_TextInfo.StripTags(raw.Substring(0, System.Math.Min(index, raw.Length))).Length;
        }
    }
}
