// ToLua runtime stand-in (not ToLua): the resource-based script loader that LuaManager picks; loads nothing here.
namespace LuaInterface
{
    public class LuaResLoader : LuaFileUtils
    {
    }
}
