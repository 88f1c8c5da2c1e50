using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 精灵特效材质: the materials of the sprite effects by name, loaded once from
/// assets/res/art/materials/&lt;name&gt;.mat.
/// </summary>
public static class SpriteMaterialProvider
{
    private const string MaterialPathFormat = "assets/res/art/materials/{0}.mat";

    private static readonly Dictionary<string, Material> m_Materials = new Dictionary<string, Material>();

    /// <summary>
    /// Returns null when there is no such material.
    /// </summary>
    public static Material GetTargetMaterial(string materialName)
    {
        Material material;
        if (!m_Materials.TryGetValue(materialName, out material))
        {
            material = ResourceManager.Instance.LoadAsset(string.Format(MaterialPathFormat, materialName), typeof(Material)) as Material;
            m_Materials.Add(materialName, material);
        }
        return material;
    }
}
