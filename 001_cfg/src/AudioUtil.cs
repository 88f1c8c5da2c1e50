using System.Collections.Generic;
using cfg.Actor;

/// <summary>
/// Sound effects and music by config id (TbSeConfig / TbBgmConfig). The engine stand-in plays no
/// sound: this keeps which looping effects and which music are on, and honours mute and volume.
/// </summary>
public class AudioUtil : Singleton<AudioUtil>
{
    /// <summary>
    /// Id of the music playing; 0 when none.
    /// </summary>
    public int m_CurrBGMId;

    private readonly HashSet<int> m_LoopingSE = new HashSet<int>();

    public void PlaySE(int id)
    {
        if (id <= 0 || AudioManager.mute || AudioManager.SEVolume <= 0)
        {
            return;
        }
        SeConfig config = Manager<cfg.ConfigManager>.Instance.GetTbSeConfig()?.GetOrDefault(id);
        if (config != null && config.LoopFlag)
        {
            m_LoopingSE.Add(id);
        }
    }

    public void StopSE(int id)
    {
        m_LoopingSE.Remove(id);
    }

    public void PlayBGM(int id)
    {
        BgmConfig config = Manager<cfg.ConfigManager>.Instance.GetTbBgmConfig()?.GetOrDefault(id);
        m_CurrBGMId = config == null ? 0 : id;
        AudioManager.currentBGMName = config == null ? "" : config.Name;
    }
}
