// ToLua runtime stand-in (not ToLua): the script loader base; there are no readable scripts, so it loads nothing.
namespace LuaInterface
{
    public class LuaFileUtils
    {
    }
}
