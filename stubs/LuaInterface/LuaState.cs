// ToLua runtime stand-in (not ToLua): a Lua state without an interpreter: the registry of bound C# functions and variables, and the value stack they use.
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>
    /// Holds what the generated bindings register (functions and variable accessors by their dotted path,
    /// e.g. "FileDownloadHandler.New", "IsStart", "playerData.level") and the value stack that LuaDLL and
    /// ToLua read and write. It runs no Lua: script files are hidden resources that this stand-in does not
    /// load or decode, and DoString evaluates nothing.
    /// </summary>
    public class LuaState : IDisposable
    {
        private static readonly Dictionary<IntPtr, LuaState> s_States = new Dictionary<IntPtr, LuaState>();
        private static int s_NextId;

        /// <summary>The handle the bound functions receive.</summary>
        public IntPtr L;

        /// <summary>Id of the script being run (set by the missions before they run one).</summary>
        public int LuaId { get; set; }

        internal readonly List<object> stack = new List<object>();
        /// <summary>Absolute stack index of slot 1 of the running call.</summary>
        internal int frameBase;

        private readonly Dictionary<string, LuaCSFunction> m_Functions = new Dictionary<string, LuaCSFunction>();
        private readonly Dictionary<string, LuaCSFunction[]> m_Vars = new Dictionary<string, LuaCSFunction[]>();
        private string m_Prefix = "";

        public LuaState()
        {
            lock (s_States)
            {
                L = new IntPtr(++s_NextId);
                s_States[L] = this;
            }
        }

        public static LuaState Get(IntPtr ptr)
        {
            lock (s_States)
            {
                LuaState state;
                if (!s_States.TryGetValue(ptr, out state))
                {
                    throw new LuaException("no LuaState for this handle");
                }
                return state;
            }
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            m_Prefix = (name ?? t.Name) + ".";
        }

        public void EndClass()
        {
            m_Prefix = "";
        }

        public void BeginEnum(Type t)
        {
            m_Prefix = t.Name + ".";
        }

        public void EndEnum()
        {
            m_Prefix = "";
        }

        /// <summary>Opens a static table (e.g. "playerData") whose variables follow.</summary>
        public void BeginStaticLibs(string name)
        {
            m_Prefix = name + ".";
        }

        public void EndStaticLibs()
        {
            m_Prefix = "";
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            m_Functions[m_Prefix + name] = func;
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            m_Vars[m_Prefix + name] = new LuaCSFunction[] { get, set };
        }

        /// <summary>The registered function at a dotted path, or null.</summary>
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            LuaCSFunction func;
            if (m_Functions.TryGetValue(name, out func) && func != null)
            {
                return new LuaFunction(this, func);
            }
            if (beLogMiss)
            {
                Console.Error.WriteLine("Lua function {0} not exists", name);
            }
            return null;
        }

        /// <summary>Reads a registered static variable (runs its getter), e.g. state["playerData.level"]; null when none.</summary>
        public object this[string fullPath]
        {
            get
            {
                LuaCSFunction[] accessors;
                if (!m_Vars.TryGetValue(fullPath, out accessors) || accessors[0] == null)
                {
                    return null;
                }
                object[] results = new LuaFunction(this, accessors[0]).Call();
                return results.Length > 0 ? results[0] : null;
            }
        }

        /// <summary>Runs a packed script file. The scripts are hidden resources this stand-in can't read: there is nothing to run.</summary>
        public bool DoSAFileByName(string saName, string fileName, bool option1, bool option2)
        {
            return false;
        }

        /// <summary>No interpreter: the chunk is not run.</summary>
        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
        }

        /// <summary>No interpreter: the chunk is not run and the result is default(T).</summary>
        public T DoString<T>(string chunk, string chunkName = "LuaState.cs")
        {
            return default(T);
        }

        public void Dispose()
        {
            lock (s_States)
            {
                s_States.Remove(L);
            }
            stack.Clear();
        }

        internal void Push(object value)
        {
            stack.Add(value);
        }

        /// <summary>The value at a Lua index of the running call (1 = first argument, -1 = top); nil (null) when out of range.</summary>
        internal object At(int pos)
        {
            int index = pos > 0 ? frameBase + pos - 1 : stack.Count + pos;
            if (index < frameBase || index >= stack.Count)
            {
                return null;
            }
            return stack[index];
        }
    }
}
