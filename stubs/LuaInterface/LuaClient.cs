// ToLua runtime stand-in (not ToLua): the MonoBehaviour that owns the main Lua state (no scripts run: they are hidden resources).
using System;
using UnityEngine;

namespace LuaInterface
{
    public class LuaClient : MonoBehaviour
    {
        public static LuaClient Instance { get; protected set; }

        protected LuaState luaState = null;

        protected virtual LuaFileUtils InitLoader()
        {
            return new LuaFileUtils();
        }

        /// <summary>Registers the game's generated delegate factory (the class named DelegateFactory), as ToLua's Bind does.</summary>
        protected virtual void Bind()
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType("DelegateFactory", false);
                if (type != null && typeof(IDelegateFactory).IsAssignableFrom(type))
                {
                    ((IDelegateFactory)Activator.CreateInstance(type)).Init();
                    return;
                }
            }
        }

        /// <summary>ToLua would start the looper and run the main script here; there is no script to run.</summary>
        protected virtual void OnLoadFinished()
        {
        }

        protected void Awake()
        {
            Instance = this;
            InitLoader();
            luaState = new LuaState();
            Bind();
            OnLoadFinished();
        }

        public virtual void Destroy()
        {
            if (luaState != null)
            {
                luaState.Dispose();
                luaState = null;
            }
            Instance = null;
        }

        protected void OnDestroy()
        {
            Destroy();
        }

        public static LuaState GetMainState()
        {
            return Instance != null ? Instance.luaState : null;
        }
    }
}
