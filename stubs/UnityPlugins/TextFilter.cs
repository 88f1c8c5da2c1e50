// Engine stand-in (not Unity): ToolGood.TextFilter word filter; the word data is kept but not applied, every text passes.
namespace ToolGood.TextFilter
{
    public enum IllegalWordsRiskLevel { Pass = 0, Review = 1, Reject = 2 }
}

namespace ToolGood.TextFilter.Commons
{
    public static class MemoryCache
    {
        public static byte[] DataFileBytes { get; set; }
        public static void Init() { }
    }
}

namespace ToolGood.TextFilter.Application
{
    public static class TextFilterApplication
    {
        public class ReplaceResult
        {
            public ToolGood.TextFilter.IllegalWordsRiskLevel RiskLevel { get; set; }
            public string Result { get; set; }
        }

        public static ReplaceResult Replace(ref string text, ref char replaceChar, ref bool skipRepeating, ref bool skipSingleOrNoWord, ref bool skipSpecialCharacters)
        {
            // Unlike the real filter, no word is looked for: the text comes back unchanged, rated
            // Pass.
            return new ReplaceResult { RiskLevel = ToolGood.TextFilter.IllegalWordsRiskLevel.Pass, Result = text };
        }
    }
}
