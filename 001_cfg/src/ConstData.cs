/// <summary>
/// Time constants in seconds.
/// </summary>
public static class ConstData
{
    public const long SECS_PER_MIN = 60;
    public const long SECS_PER_HOUR = 3600;
}
