// Engine stand-in (not Unity): the Java bridge; there is no Java runtime here, calls are logged.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject " + m_ClassName + "." + methodName + ": no Java runtime"); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Playables
{
    // `using UnityEngine.Playables;` only: the namespace has to exist.
    internal static class NamespaceMarker { }
}
