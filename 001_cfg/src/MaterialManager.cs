using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprite materials of characters, made once per name and shared.
/// </summary>
public class MaterialManager
{
    private const string DEFAULT_NAME = "Role_Sprites_Default";
    private readonly Dictionary<string, Material> m_Materials = new Dictionary<string, Material>();

    public Material defaultMat
    {
        get { return GetMaterial(0, DEFAULT_NAME); }
    }

    /// <summary>
    /// The material named materialName for the animation animId.
    /// </summary>
    public Material GetMaterial(uint animId, string materialName)
    {
        if (string.IsNullOrEmpty(materialName))
        {
            materialName = DEFAULT_NAME;
        }
        Material mat;
        if (!m_Materials.TryGetValue(materialName, out mat))
        {
            mat = new Material((Shader)null);
            mat.name = materialName;
            m_Materials[materialName] = mat;
        }
        return mat;
    }
}
