// ToLua runtime stand-in (not ToLua): a Lua table reference; in the stand-in it only travels as a value (the "self" of a bound call).
namespace LuaInterface
{
    public class LuaTable
    {
    }
}
