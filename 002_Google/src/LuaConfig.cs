/// <summary>
/// Lua配置: the Lua side's config singleton (Singleton&lt;LuaConfig&gt;); its data lives in the
/// Lua scripts, so the C# class holds nothing.
/// </summary>
public class LuaConfig
{
}
