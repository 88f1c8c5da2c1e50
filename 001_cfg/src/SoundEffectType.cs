/// <summary>
/// Sound effect ids of the UI sounds (AudioUtil.PlaySE); 0 plays nothing.
/// </summary>
public enum SoundEffectType
{
    None = 0,
    ButtonOnClick = 201,
    ButtonOnClickFailed = 202,
    PanelOnShow = 203,
    PanelOnHide = 205,
}
