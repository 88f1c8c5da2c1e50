// Engine stand-in (not Unity): what a file on disk becomes when loaded (prefab view, .asset JSON, text, blank art), and type lookup by name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class AssetFiles
    {
        private static readonly Type[] s_ArtTypes = { typeof(Sprite), typeof(Material), typeof(Shader), typeof(AudioClip), typeof(Font), typeof(U2D.SpriteAtlas) };

        /// <summary>file may be null (missing). Missing art is a blank placeholder; a missing prefab or text is null.
        /// Asked as Object, the extension decides what the file is.</summary>
        internal static Object Load(string file, string name, Type type)
        {
            string stem = Path.GetFileNameWithoutExtension(name);
            string ext = Path.GetExtension(name).ToLowerInvariant();
            if (type == typeof(Object))
            {
                if (ext == ".prefab") type = typeof(GameObject);
                else if (ext == ".asset" && file != null) return ScriptableObject.Load(file, type);
                else type = Array.Find(s_ArtTypes, t => Fits(ext, t)) ?? typeof(TextAsset);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = file == null ? null : PrefabView.Load(file);
                if (go == null) return null;
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return go;
            }
            if (type == typeof(TextAsset)) return file == null ? null : new TextAsset(File.ReadAllBytes(file), stem);
            // Art is never read from its file, so even an existing image, sound, shader or font
            // yields an empty placeholder named after the file, and a texture asked for by type is
            // always 8x8, unlike Unity, which loads the real content.
            if (type == typeof(Sprite)) return Sprite.Blank(stem);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(8, 8) { name = stem };
            if (type == typeof(Material)) return new Material((Shader)null) { name = stem };
            if (type == typeof(Shader)) return Shader.Blank(stem);
            if (type == typeof(AudioClip)) return AudioClip.Blank(stem);
            if (type == typeof(Font)) return new Font(stem);
            if (type == typeof(U2D.SpriteAtlas)) return U2D.SpriteAtlas.Blank(stem);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                ScriptableObject so = file != null && ext == ".asset" ? ScriptableObject.Load(file, type) : ScriptableObject.Create(type);
                so.name = stem;
                return so;
            }
            return null;
        }

        /// <summary>Whether a file of that extension can be loaded as that type (LoadAllAssets).</summary>
        internal static bool Fits(string ext, Type type)
        {
            ext = ext.ToLowerInvariant();
            if (type == typeof(Object)) return true;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return ext == ".prefab";
            if (type == typeof(TextAsset)) return IsText(ext);
            if (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type)) return ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga" || ext == ".psd";
            if (type == typeof(Material)) return ext == ".mat";
            if (type == typeof(Shader)) return ext == ".shader" || ext == ".shadergraph";
            if (type == typeof(AudioClip)) return ext == ".mp3" || ext == ".ogg" || ext == ".wav";
            if (type == typeof(Font)) return ext == ".ttf" || ext == ".otf";
            if (type == typeof(U2D.SpriteAtlas)) return ext == ".spriteatlas";
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ext == ".asset";
            return false;
        }

        private static bool IsText(string ext)
        {
            return ext == ".txt" || ext == ".bytes" || ext == ".json" || ext == ".xml" || ext == ".csv" || ext == ".lua" || ext == ".html" || ext == ".htm" || ext == ".yaml";
        }
    }

    internal static class AssetTypes
    {
        private static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();

        /// <summary>A component or asset type by full name, else by simple name over the loaded assemblies:
        /// global namespace first, then the engine's (UnityEngine*, TMPro), then any other.</summary>
        internal static Type Resolve(string name)
        {
            if (s_Cache.TryGetValue(name, out Type t)) return t;
            Type[] best = new Type[3];
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type full = a.GetType(name, false);
                if (full != null && typeof(Object).IsAssignableFrom(full)) { t = full; break; }
                Type[] types;
                try { types = a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
                foreach (Type x in types)
                {
                    if (x.Name != name || x.IsNested || !typeof(Object).IsAssignableFrom(x)) continue;
                    string ns = x.Namespace ?? "";
                    int rank = ns.Length == 0 ? 0 : ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") ? 1 : 2;
                    if (best[rank] == null) best[rank] = x;
                }
            }
            t = t ?? best[0] ?? best[1] ?? best[2];
            if (t != null) s_Cache[name] = t;
            return t;
        }
    }
}
