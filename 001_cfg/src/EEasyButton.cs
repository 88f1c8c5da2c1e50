/// <summary>
/// Constructor flag of the recharge panels.
/// </summary>
public enum EEasyButton
{
    None = 0,
}
