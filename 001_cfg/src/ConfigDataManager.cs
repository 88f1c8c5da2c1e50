/// <summary>
/// Holder of config data opened with `using static` by the notice and nearby panels; none of its
/// members is used there, so it has none.
/// </summary>
public static class ConfigDataManager
{
}
