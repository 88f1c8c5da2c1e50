/*
 * Loads the shaders from the shader asset bundle into a name-keyed map and swaps them into
 * materials whose shader has the same name, on both renderers and UI graphics. Init must run
 * first: before it, the map is empty and every lookup logs an error and returns null. Init loads
 * the bundle once and keeps one reference to it. ReleaseMaterial and GetMaterial together form a
 * small pool of reusable materials per shader name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 在编辑器下引用的meterial
/// 打包时会将meterial拷贝到AssetClient\BuiltInAssets目录下
/// </summary>
public class ShaderManager
{
    static Resource shaderRes = null;
    static readonly Dictionary<string, Shader> dicShaders = new();
    static readonly Dictionary<string, Queue<Material>> cacheMaterials = new Dictionary<string, Queue<Material>>();

    static bool isInit = false;
    public static void Init()
    {
        // The flag is set before loading, so a failed load is never retried and the map stays
        // empty.
        if (isInit)
            return;
        isInit = true;
        //从ab文件中读取所有的shader
        shaderRes = ResourceManager.Instance.LoadResByABName(FileUtil.ShaderABName, null, true);
        if (shaderRes == null) return;
        shaderRes.AddReference();
        var shaders = shaderRes.GetAllAsset<Shader>();
        dicShaders.Clear();
        foreach (var s in shaders)
        {
            // Add throws if two shaders in the bundle share a name.
            dicShaders.Add(s.name, s);
        }
    }

    /// <summary>
    /// Returns null and logs an error when the name is unknown.
    /// </summary>
    public static Shader GetShader(string shaderName)
    {
        // An unknown name leaves shader null, which leads to the logged error.
        dicShaders.TryGetValue(shaderName, out var shader);
        if (shader == null)
        {
            Log.ErrorFormat("Failed to load shader {0}", shaderName);
        }
        return shader;
    }

    /// <summary>
    /// 在asset中指定的meterial 使用内置的shader
    /// 加载时使用在此方法替换为AssetBundle中的shader
    /// </summary>
    /// <param name="gameObj"></param>
    public static void ReplaceRenderShader(GameObject gameObj)
    {
        var components = gameObj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < components.Length; ++i)
        {
            var r = components[i];
            if (r.sharedMaterials != null)
            {
                //打包后的内置shader
                foreach (var mat in r.sharedMaterials)
                {
                    if (mat != null && mat.shader != null)
                    {
                        var shader = GetShader(mat.shader.name);
                        if (shader != null)
                            mat.shader = shader;
                    }
                }
                //编辑器下打包的shader
                foreach (var mat in r.materials)
                {
                    if (mat != null && mat.shader != null)
                    {
                        var shader = GetShader(mat.shader.name);
                        if (shader != null)
                            mat.shader = shader;
                    }
                }
            }

        }
    }

    public static void ReplaceGraphicShader(GameObject gameObj)
    {
        var components = gameObj.GetComponentsInChildren<Graphic>(true);
        for (int i = 0; i < components.Length; ++i)
        {
            var r = components[i];
            // TextMeshPro text renders through its font material, so that material is patched
            // instead of Graphic.material.
            if (r is TextMeshProUGUI text)
            {
                if (text.fontMaterial.shader != null)
                {
                    var shader = GetShader(text.fontMaterial.shader.name);
                    if (shader != null)
                        text.fontMaterial.shader = shader;
                }
            }
            else
            {
                if (r.material.shader != null)
                {
                    var shader = GetShader(r.material.shader.name);
                    if (shader != null)
                        r.material.shader = shader;
                }
            }
        }
    }

    /// <summary>
    /// 释放掉本次设置的shader
    /// </summary>
    /// <param name="mat"></param>
    public static void ReleaseMaterial(Material mat)
    {
        if (mat == null) return;
        var keywords = mat.shaderKeywords;
        if (keywords != null)
        {
            for (var i = 0; i < keywords.Length; ++i)
            {
                // Disabling every keyword lets a pooled material come back without leftover
                // keyword state.
                mat.DisableKeyword(keywords[i]);
            }
        }
        string shaderName = mat.shader.name;
        if (cacheMaterials.TryGetValue(shaderName, out var mq))
        {
            // Up to five materials are kept per shader name. With five already queued, the
            // released material is destroyed instead.
            if (mq.Count < 5)
            {
                mq.Enqueue(mat);
            }
            else Object.DestroyImmediate(mat, true);
        }
        else
        {
            // The first release for a shader name creates its queue.
            mq = new Queue<Material>();
            mq.Enqueue(mat);
            cacheMaterials[shaderName] = mq;
        }
    }
    public static Material GetMaterial(string shaderName)
    {
        // A pooled material is reused first. Otherwise a new material is built on the bundle
        // shader, or null is returned when the name is unknown.
        cacheMaterials.TryGetValue(shaderName, out var mq);
        if (mq != null && mq.Count > 0)
        {
            return mq.Dequeue();
        }
        var shader = GetShader(shaderName);
        if (shader == null)
        {
            return null;
        }
        return new Material(shader);
    }
}
