/// <summary>
/// One idle-farming efficiency bonus: its name, percentage (100 = normal), expiry time (0 = permanent) and icon.
/// </summary>
public struct OnHookEfficiencyStruct
{
    public string name;
    public int value;
    public int countDownTime;
    public string iconPath;
}
