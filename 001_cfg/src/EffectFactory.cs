using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places effects in the world and takes them back: each effect type has a pool, and an effect
/// is put under the layer object named by the caller (e.g. "Top").
/// </summary>
public static class EffectFactory
{
    private static Transform s_Root;
    private static readonly Dictionary<Type, Stack<EffectEntityBase>> s_Pool = new Dictionary<Type, Stack<EffectEntityBase>>();
    private static readonly HashSet<EffectEntityBase> s_Spawned = new HashSet<EffectEntityBase>();

    public static T Spawn<T>(Vector3 position, string layerName) where T : EffectEntityBase
    {
        Stack<EffectEntityBase> pool;
        T effect = null;
        if (s_Pool.TryGetValue(typeof(T), out pool) && pool.Count > 0)
        {
            effect = (T)pool.Pop();
        }
        if (effect == null)
        {
            effect = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        effect.transform.SetParent(GetLayer(layerName), false);
        effect.transform.position = position;
        effect.gameObject.SetActive(true);
        s_Spawned.Add(effect);
        effect.OnSpawned();
        return effect;
    }

    /// <summary>
    /// Hides the effect; one this factory made goes back to its pool.
    /// </summary>
    public static void Despawn(EffectEntityBase effect)
    {
        if (effect == null)
        {
            return;
        }
        effect.OnDespawned();
        effect.gameObject.SetActive(false);
        if (!s_Spawned.Remove(effect))
        {
            return;
        }
        Stack<EffectEntityBase> pool;
        if (!s_Pool.TryGetValue(effect.GetType(), out pool))
        {
            pool = new Stack<EffectEntityBase>();
            s_Pool[effect.GetType()] = pool;
        }
        pool.Push(effect);
    }

    private static Transform GetLayer(string layerName)
    {
        if (s_Root == null)
        {
            GameObject root = new GameObject("Effects");
            UnityEngine.Object.DontDestroyOnLoad(root);
            s_Root = root.transform;
        }
        string name = string.IsNullOrEmpty(layerName) ? "Default" : layerName;
        Transform layer = s_Root.Find(name);
        if (layer == null)
        {
            layer = new GameObject(name).transform;
            layer.SetParent(s_Root, false);
        }
        return layer;
    }
}
