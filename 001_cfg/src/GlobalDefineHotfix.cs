using UnityEngine;

/// <summary>
/// Colours the hot-update part shares.
/// </summary>
public static class GlobalDefineHotfix
{
    public static readonly Color ColorWhite = Color.white;
    public static readonly Color ColorPurple = new Color(0.75f, 0.4f, 1f, 1f);
}
