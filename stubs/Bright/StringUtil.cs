// Config runtime replacement (not the original library): collection text for config rows' ToString.
using System.Collections.Generic;

namespace Bright.Common
{
    public static class StringUtil
    {
        public static string CollectionToString<T>(IEnumerable<T> collection)
        {
            return collection == null ? "null" : "{" + string.Join(",", collection) + "}";
        }
    }
}
