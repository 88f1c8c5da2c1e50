// Engine stand-in (not Unity): types named by the script bindings' delegates only (no physics, no native memory).
namespace UnityEngine
{
    public struct PhysicsScene { }
    public struct ModifiableContactPair { }
}

namespace Unity.Collections
{
    public struct NativeArray<T> where T : struct { }
}
