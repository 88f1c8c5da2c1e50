// Engine stand-in (not Unity): namespaces of Unity plug-ins that the code names only in a using line.
namespace DG.DemiLib
{
    internal static class NamespacePlaceholder { }
}

namespace DarkTonic.MasterAudio
{
    internal static class NamespacePlaceholder { }
}
