/// <summary>
/// Constructor flag of SystemSettingPanel.
/// </summary>
public enum EUICollider
{
    None = 0,
}
