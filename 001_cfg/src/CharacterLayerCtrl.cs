/*
 * Each layer object is made once by GetDisplayer, as a UI Image or a SpriteRenderer by render
 * mode, and every call re-sorts the layers through UpdateDisplayerSort, which stores the layer's
 * direction and reinserts all existing layers around the body. Destroy removes the layer objects
 * and drops the body, so it must be the last call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the extra layers of a layered character (ride, accessory, halo) as siblings of the body
/// object and keeps their draw order: back layers before the body, front layers after it, each in
/// the order of ECharacterLayer.
/// </summary>
internal class CharacterLayerCtrl
{
    private GameObject m_Character;
    private readonly ERenderSysMode m_RenderMode;
    private readonly Dictionary<ECharacterLayer, GameObject> m_Displayers = new Dictionary<ECharacterLayer, GameObject>();
    private readonly Dictionary<ECharacterLayer, ECharacterLayerDirection> m_Directions = new Dictionary<ECharacterLayer, ECharacterLayerDirection>();

    public CharacterLayerCtrl(GameObject character, ERenderSysMode renderMode)
    {
        m_Character = character;
        m_RenderMode = renderMode;
    }

    /// <summary>
    /// The object of the layer, made on first use.
    /// </summary>
    public GameObject GetDisplayer(ECharacterLayer layer, ECharacterLayerDirection direction)
    {
        GameObject displayer;
        if (!m_Displayers.TryGetValue(layer, out displayer) || displayer == null)
        {
            displayer = m_RenderMode == ERenderSysMode.Image ? new GameObject(layer.ToString(), typeof(RectTransform), typeof(Image)) : new GameObject(layer.ToString(), typeof(SpriteRenderer));
            // The layer is parented to the body's parent so that sibling indices can place it
            // around the body.
            displayer.transform.SetParent(m_Character.transform.parent, false);
            m_Displayers[layer] = displayer;
        }
        UpdateDisplayerSort(layer, direction);
        return displayer;
    }

    public void UpdateDisplayerSort(ECharacterLayer layer, ECharacterLayerDirection direction)
    {
        m_Directions[layer] = direction;
        Transform body = m_Character.transform;
        // Each back layer is inserted at the body's index, pushing the body on: with Ride and Halo
        // at the back, the order ends Ride, Halo, body.
        foreach (ECharacterLayer l in new[] { ECharacterLayer.Ride, ECharacterLayer.Accessory, ECharacterLayer.Halo })
        {
            GameObject go;
            // The direction lookup finds a value because a displayer exists only after
            // GetDisplayer stored its layer's direction.
            if (m_Displayers.TryGetValue(l, out go) && go != null && m_Directions[l] == ECharacterLayerDirection.Back)
            {
                go.transform.SetSiblingIndex(body.GetSiblingIndex());
            }
        }
        // Reversed order, each inserted right after the body, gives body, Ride, Accessory, Halo
        // when all three face front.
        foreach (ECharacterLayer l in new[] { ECharacterLayer.Halo, ECharacterLayer.Accessory, ECharacterLayer.Ride })
        {
            GameObject go;
            if (m_Displayers.TryGetValue(l, out go) && go != null && m_Directions[l] == ECharacterLayerDirection.Front)
            {
                go.transform.SetSiblingIndex(body.GetSiblingIndex() + 1);
            }
        }
    }

    public void Destroy()
    {
        foreach (GameObject go in m_Displayers.Values)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        m_Displayers.Clear();
        m_Directions.Clear();
        m_Character = null;
    }
}
