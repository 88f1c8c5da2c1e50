/// <summary>
/// Sound settings: mute, effect and music volume (0-100) and the music playing. Nothing is played
/// here; InitFlag stays false, so hide sounds are skipped.
/// </summary>
public static class AudioManager
{
    public static bool InitFlag;

    public static bool mute;

    public static int SEVolume = 100;

    public static int BGMVolume = 100;

    public static string currentBGMName = "";
}
