/*
 * Indexes a serialized list of scene objects by game object name. The dicObjects property builds a
 * name-to-GameObject dictionary on first access and maps each Component entry to the object it
 * sits on. Every name-based getter goes through GetGameObject and returns null when the name is
 * absent. The dictionary is built only once, so later edits to ReferenceMap are not seen by name
 * lookups. GetObjectByIndex reads the array directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReferenceCollector : MonoBehaviour
{
    public Object[] ReferenceMap;

    private Dictionary<string, GameObject> m_dicObjects;

    protected Dictionary<string, GameObject> dicObjects
    {
        get
        {
            // The dictionary is built lazily, and null slots are skipped. Entries must be
            // GameObjects or Components, and names must be unique, because Dictionary.Add throws
            // on a repeated key.
            if (m_dicObjects == null)
            {
                m_dicObjects = new Dictionary<string, GameObject>();

                for (int i = 0; i < ReferenceMap.Length; i++)
                {
                    if (ReferenceMap[i] != null)
                    {
                        var com = ReferenceMap[i] as Component;
                        if (com == null)
                        {
                            GameObject go = ReferenceMap[i] as GameObject;
                            m_dicObjects.Add(go.name, go);
                        }
                        else
                        {
                            m_dicObjects.Add(com.gameObject.name, com.gameObject);
                        }
                    }
                }
            }

            return m_dicObjects;
        }
    }

    public T GetComponent<T>(string objName) where T : Component
    {
        GameObject go = GetGameObject(objName);
        if (go != null)
        {
            return go.GetComponent<T>();
        }

        return default(T);
    }


    public Component GetComponent(string objName, string strComType)
    {
        GameObject go = GetGameObject(objName);
        if (go != null)
        {
            return go.GetComponent(strComType);
        }

        return null;
    }

    public Component GetComponent(string objName, System.Type comType)
    {
        GameObject go = GetGameObject(objName);
        if (go != null)
        {
            return go.GetComponent(comType);
        }

        return null;
    }

    public GameObject GetGameObject(string objName)
    {
        GameObject go;
        if (dicObjects.TryGetValue(objName, out go))
            return go;

        return null;
    }

    /// <summary>
    /// Indexes follow ReferenceMap order, null slots included. An out-of-range index returns null.
    /// </summary>
    public Object GetObjectByIndex(int index)
    {
        if (index < 0 || index >= ReferenceMap.Length)
        {
            return null;
        }

        return ReferenceMap[index];
    }

    public Transform GetTransform(string objName)
    {
        GameObject go = GetGameObject(objName);
        if (go != null)
        {
            return go.transform;
        }

        return null;
    }

    /// <summary>
    /// Visits each distinct object in the dictionary, building the dictionary first if needed.
    /// </summary>
    public void SetAllActive(bool active)
    {
        foreach (var go in dicObjects)
        {
            go.Value.SetActive(active);
        }
    }   

    private void OnDestroy()
    {
        ReferenceMap = null;
    }
}
