// ToLua runtime stand-in (not ToLua): the error a failed call raises to its C# caller.
using System;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string msg, Exception e = null) : base(msg, e)
        {
        }
    }
}
