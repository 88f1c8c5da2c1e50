// ToLua runtime stand-in (not ToLua): a callable value: a registered C# function (LuaCSFunction) or a C# delegate, called over the state's value stack.
using System;
using System.Reflection;

namespace LuaInterface
{
    /// <summary>
    /// Call protocol of the generated code: BeginPCall, Push the arguments, PCall, read the results with the
    /// Check methods in order, EndPCall. A LuaCSFunction reads its arguments from the stack and pushes its
    /// results; a plain delegate gets its arguments converted to its parameter types and its return value
    /// pushed. No Lua function can exist here, since no Lua code runs.
    /// </summary>
    public class LuaFunction
    {
        private readonly LuaState m_State;
        private readonly Delegate m_Func;
        private int m_Base = -1;
        private int m_Read;

        public LuaFunction(LuaState state, Delegate func)
        {
            m_State = state;
            m_Func = func;
        }

        public void BeginPCall()
        {
            m_Base = m_State.stack.Count;
            m_Read = m_Base;
        }

        public void Push(object value)
        {
            m_State.Push(ToLua.ToLuaValue(value));
        }

        /// <summary>Calls with the pushed arguments; afterwards the stack from BeginPCall holds the results.</summary>
        public void PCall()
        {
            LuaState state = m_State;
            int savedFrame = state.frameBase;
            state.frameBase = m_Base;
            try
            {
                int count = m_Func is LuaCSFunction ? ((LuaCSFunction)m_Func)(state.L) : InvokeDelegate();
                int first = state.stack.Count - count;
                for (int i = 0; i < count; i++)
                {
                    state.stack[m_Base + i] = state.stack[first + i];
                }
                state.stack.RemoveRange(m_Base + count, state.stack.Count - m_Base - count);
                m_Read = m_Base;
            }
            catch (Exception e)
            {
                state.stack.RemoveRange(m_Base, state.stack.Count - m_Base);
                m_Base = -1;
                if (e is LuaException)
                {
                    throw;
                }
                throw new LuaException(e.Message, e);
            }
            finally
            {
                state.frameBase = savedFrame;
            }
        }

        public void EndPCall()
        {
            if (m_Base >= 0)
            {
                m_State.stack.RemoveRange(m_Base, m_State.stack.Count - m_Base);
                m_Base = -1;
            }
        }

        /// <summary>Calls with the given arguments and returns all results (numbers come back as double, int64 as long).</summary>
        public object[] Call(params object[] args)
        {
            BeginPCall();
            for (int i = 0; args != null && i < args.Length; i++)
            {
                Push(args[i]);
            }
            PCall();
            object[] results = m_State.stack.GetRange(m_Base, m_State.stack.Count - m_Base).ToArray();
            EndPCall();
            return results;
        }

        public bool CheckBoolean()
        {
            return ToLua.ToBoolean(NextResult(), true);
        }

        public double CheckNumber()
        {
            return ToLua.ToNumber(NextResult(), true);
        }

        public long CheckLong()
        {
            return (long)ToLua.ToNumberValue(NextResult(), typeof(long));
        }

        public ulong CheckULong()
        {
            return (ulong)ToLua.ToNumberValue(NextResult(), typeof(ulong));
        }

        public string CheckString()
        {
            return ToLua.ToStringValue(NextResult());
        }

        /// <summary>The next result as T (a struct, a class object or nil).</summary>
        public T CheckValue<T>()
        {
            return (T)ToLua.ToType(NextResult(), typeof(T));
        }

        private object NextResult()
        {
            return m_Read < m_State.stack.Count ? m_State.stack[m_Read++] : null;
        }

        private int InvokeDelegate()
        {
            LuaState state = m_State;
            ParameterInfo[] parameters = m_Func.Method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                int index = m_Base + i;
                args[i] = ToLua.ToType(index < state.stack.Count ? state.stack[index] : null, parameters[i].ParameterType);
            }
            object ret;
            try
            {
                ret = m_Func.DynamicInvoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            if (m_Func.Method.ReturnType == typeof(void))
            {
                return 0;
            }
            state.Push(ToLua.ToLuaValue(ret));
            return 1;
        }
    }
}
