/*
 * Asset holding key-to-sprite pairs; FindSprite returns the sprite of the first entry with an
 * exactly equal key, or null when no entry matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteAssetConfig", menuName = "Config/UI/SpriteAssetConfig")]
public class SpriteAssetConfig : ScriptableObject
{
	public List<SpriteAsset> spriteAssets;

	public Sprite FindSprite(string key)
	{
		var sprite = spriteAssets.Find(asset => asset.key == key);
		if (sprite != null)
		{
			return sprite.sprite;
		}
		return null;
	}
}

[Serializable]
public class SpriteAsset
{
	public string key;
	public Sprite sprite;
}
