// Engine stand-in (not Unity): PathologicalGames SpawnPool (instances of a named template child, reused after Despawn).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<string, Queue<Transform>> m_Despawned = new Dictionary<string, Queue<Transform>>();
        private readonly Dictionary<Transform, string> m_Spawned = new Dictionary<Transform, string>();

        public string poolName = "";

        /// <summary>Takes a despawned instance of the prefab, or clones the pool's child of that name (kept inactive as the template).</summary>
        public Transform Spawn(string prefabName, Transform parent)
        {
            Queue<Transform> q;
            Transform inst = null;
            if (m_Despawned.TryGetValue(prefabName, out q))
                while (q.Count > 0 && inst == null) inst = q.Dequeue();
            if (inst == null)
            {
                // Each template is a child of the pool found by name and is kept inactive. The
                // PathologicalGames pool instead spawns prefabs registered in its prefab pools.
                Transform template = transform.Find(prefabName);
                if (template == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName); return null; }
                template.gameObject.SetActive(false);
                inst = Instantiate(template, parent);
                inst.name = prefabName;
            }
            else
            {
                inst.SetParent(parent, false);
            }
            m_Spawned[inst] = prefabName;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance, Transform parent)
        {
            string name;
            if (instance == null || !m_Spawned.TryGetValue(instance, out name)) return;
            m_Spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent, false);
            Queue<Transform> q;
            if (!m_Despawned.TryGetValue(name, out q)) m_Despawned[name] = q = new Queue<Transform>();
            q.Enqueue(instance);
        }

        public bool IsSpawned(Transform instance) { return instance != null && m_Spawned.ContainsKey(instance); }
    }
}
