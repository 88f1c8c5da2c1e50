/*
 * Holds barrage UI settings in a ScriptableObject asset, whose single BarrageAsset groups colour,
 * padding and sprite arrays with the prefab to instantiate.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary> 弹幕UI </summary>
[CreateAssetMenu(fileName = "BarrageConfig", menuName = "Config/UI/BarrageConfig")]
public class BarrageConfig : ScriptableObject
{
    public BarrageAsset barrageAssets;
}

[Serializable]
public class BarrageAsset
{
    public Color[] nomalBgColors;//先验配色 非随机
    public Color[] contentColors;
    public Vector4[] padding;
    public Sprite[] bgSprites;
    public GameObject barragePrefab;
}
