// Engine stand-in (not Unity): TMPro assets (font asset, sprite asset and its glyph table) as plain data.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.TextCore;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
        public int hashCode;
        public Material material;
        public int materialHashCode;
    }

    public class TMP_FontAsset : TMP_Asset
    {
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
    }

    public class TMP_SpriteAsset : TMP_Asset
    {
        public Texture spriteSheet;
        public List<TMP_SpriteAsset> fallbackSpriteAssets = new List<TMP_SpriteAsset>();
        public List<TMP_SpriteGlyph> spriteGlyphTable { get; set; } = new List<TMP_SpriteGlyph>();
        public List<TMP_SpriteCharacter> spriteCharacterTable { get; set; } = new List<TMP_SpriteCharacter>();
        public int GetSpriteIndexFromName(string name) { return spriteCharacterTable.FindIndex(c => c.name == name); }
    }

    public class TMP_SpriteGlyph : Glyph
    {
        public Sprite sprite;
    }

    public class TMP_SpriteCharacter
    {
        public string name { get; set; }
        public uint unicode { get; set; }
        public uint glyphIndex { get; set; }
        public float scale { get; set; } = 1f;
    }
}
