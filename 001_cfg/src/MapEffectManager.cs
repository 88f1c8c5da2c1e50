using UnityEngine;

/// <summary>
/// The effect over the whole current map (weather and the like) that the server switches: effect
/// 0 or less clears it; otherwise its animation plays in a loop, level as its speed.
/// </summary>
public static class MapEffectManager
{
    public static int effect { get; private set; }
    public static int level { get; private set; }
    public static int option { get; private set; }

    private static EffectEntity s_Effect;

    public static void ChangeEffect(int effectId, int effectLevel, int effectOption)
    {
        effect = effectId;
        level = effectLevel;
        option = effectOption;
        if (effectId <= 0)
        {
            if (s_Effect != null)
            {
                s_Effect.gameObject.SetActive(false);
            }
            return;
        }
        if (s_Effect == null)
        {
            GameObject go = new GameObject("MapEffect");
            Object.DontDestroyOnLoad(go);
            s_Effect = go.AddComponent<EffectEntity>();
        }
        s_Effect.gameObject.SetActive(true);
        s_Effect.OnSpawned();
        s_Effect.SetAutoDespawn(false).SetLoop(true).SetSpeed(Mathf.Max(1, effectLevel)).SetAnimationDataID(effectId);
    }
}
