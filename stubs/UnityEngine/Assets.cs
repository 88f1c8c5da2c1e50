// Engine stand-in (not Unity): asset types (textures, sprites, materials, text, audio): blank placeholders, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Apply, ReadPixels and SetPixels do nothing, so pixels written or read are not kept,
        /// unlike Unity, where they change the texture.
        /// </summary>
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void SetPixels(Color[] colors) { }
        /// <summary>The image data loaded last: a loaded image encodes back to it.</summary>
        internal byte[] m_Data;
        public bool LoadImage(byte[] data) { return ImageConversion.LoadImage(this, data); }
        /// <summary>
        /// Both encoders return the raw bytes last given to LoadImage, in whatever format they
        /// were, or an empty array, unlike Unity, which encodes the texture's pixels as PNG or
        /// JPEG.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Data ?? new byte[0]; }
        public byte[] EncodeToJPG() { return m_Data ?? new byte[0]; }
    }

    public static class ImageConversion
    {
        /// <summary>Reads the size from a PNG header; any other data leaves an 8x8 blank.</summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            tex.m_Data = data;
            // A JPEG also ends up 8x8 here, though Unity decodes it at its real size.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                tex.m_Width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                tex.m_Height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            else { tex.m_Width = 8; tex.m_Height = 8; }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit = 100f;
        private Sprite() { }
        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit, m_Name = texture != null ? texture.name : "" };
        }
        /// <summary>A blank 8x8 sprite named after an art file.</summary>
        internal static Sprite Blank(string name) { Sprite s = Create(new Texture2D(8, 8) { name = name }, new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
    }

    public sealed class Shader : Object
    {
        private Shader() { }
        internal static Shader Blank(string name) { return new Shader { m_Name = name }; }
    }

    public class Material : Object
    {
        private readonly HashSet<string> m_Keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; m_Name = shader != null ? shader.name : ""; }
        public Shader shader { get; set; }
        /// <summary>
        /// Always 1, unlike Unity, which reports the shader's passes.
        /// </summary>
        public int passCount => 1;
        public string[] shaderKeywords { get { string[] a = new string[m_Keywords.Count]; m_Keywords.CopyTo(a); return a; } set { m_Keywords.Clear(); if (value != null) m_Keywords.UnionWith(value); } }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
        public void EnableKeyword(ref Rendering.LocalKeyword keyword) { m_Keywords.Add(keyword.name); }
        public void DisableKeyword(ref Rendering.LocalKeyword keyword) { m_Keywords.Remove(keyword.name); }
        public bool IsKeywordEnabled(ref Rendering.LocalKeyword keyword) { return m_Keywords.Contains(keyword.name); }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; m_Name = name; }
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
        public override string ToString() { return text; }
    }

    public sealed class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
        private AudioClip() { }
        internal static AudioClip Blank(string name) { return new AudioClip { m_Name = name }; }
    }

    public sealed class Font : Object
    {
        internal Font(string name) { m_Name = name; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>Makes the object and sends it Awake, as the engine does when it loads one.</summary>
        internal static ScriptableObject Create(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            System.Reflection.MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(ScriptableObject) && m == null; t = t.BaseType)
                m = t.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            // Only Awake is sent; Unity also sends OnEnable to a ScriptableObject it creates or
            // loads.
            if (m != null)
            {
                try { m.Invoke(so, null); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return so;
        }

        /// <summary>
        /// An .asset file in its plain form: JSON of the object's serialized fields, "type" naming its class
        /// when it is loaded as Object; a reference to art is the art's name (a blank placeholder).
        /// </summary>
        internal static ScriptableObject Load(string file, Type type)
        {
            System.Text.Json.Nodes.JsonNode json = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                type = AssetTypes.Resolve((string)json["type"] ?? "");
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            }
            var options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new ArtByName());
            ScriptableObject so = (ScriptableObject)System.Text.Json.JsonSerializer.Deserialize(json, type, options);
            System.Reflection.MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(ScriptableObject) && m == null; t = t.BaseType)
                m = t.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                try { m.Invoke(so, null); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return so;
        }

        /// <summary>Art named in an .asset: a blank placeholder of that name (other objects stay null).</summary>
        private sealed class ArtByName : System.Text.Json.Serialization.JsonConverterFactory
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t); }
            public override System.Text.Json.Serialization.JsonConverter CreateConverter(Type t, System.Text.Json.JsonSerializerOptions o) { return (System.Text.Json.Serialization.JsonConverter)Activator.CreateInstance(typeof(Art<>).MakeGenericType(t)); }
            private sealed class Art<T> : System.Text.Json.Serialization.JsonConverter<T> where T : Object
            {
                public override T Read(ref System.Text.Json.Utf8JsonReader r, Type t, System.Text.Json.JsonSerializerOptions o) { string name = r.GetString(); return name == null ? null : AssetFiles.Load(null, name, t) as T; }
                public override void Write(System.Text.Json.Utf8JsonWriter w, T v, System.Text.Json.JsonSerializerOptions o) { w.WriteStringValue(v?.name); }
            }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Completes at once and frees nothing, unlike Unity, which unloads unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both Blit overloads do nothing, so dest is never written, unlike Unity, which copies
        /// source into it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
