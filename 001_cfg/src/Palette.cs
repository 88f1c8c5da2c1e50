using UnityEngine;

/// <summary>
/// The 256 colours that colour indices of map pictures refer to. CurrentPalette is the one in use;
/// the default spreads the indices over red (3 bits), green (3 bits) and blue (2 bits).
/// </summary>
public class Palette
{
    public static Palette CurrentPalette { get; set; } = CreateDefault();

    public Color32[] colors = new Color32[256];

    private static Palette CreateDefault()
    {
        Palette palette = new Palette();
        for (int i = 0; i < 256; i++)
        {
            palette.colors[i] = new Color32((byte)(((i >> 5) & 7) * 255 / 7), (byte)(((i >> 2) & 7) * 255 / 7), (byte)((i & 3) * 255 / 3), 255);
        }
        return palette;
    }
}
