/*
 * Asset made from the editor's Create menu that holds key-to-prefab pairs; FindPrefab returns the
 * prefab of the first entry whose key equals the given one, or null if no entry matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabAssetConfig", menuName = "Config/UI/PrefabAssetConfig")]
public class PrefabAssetConfig : ScriptableObject
{
	public List<PrefabAsset> prefabAssets;

	public GameObject FindPrefab(string key)
	{
		var prefab = prefabAssets.Find(asset => asset.key == key);
		if (prefab != null)
		{
			return prefab.prefab;
		}
		return null;
	}
}

[Serializable]
public class PrefabAsset
{
	public string key;
	public GameObject prefab;
}
