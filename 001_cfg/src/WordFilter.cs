using System.Text;

/// <summary>
/// Masks the banned words of IllegalWordDetection in a text.
/// </summary>
public static class WordFilter
{
    /// <summary>
    /// result is source with every banned word replaced by replaceChar per character; returns
    /// true when something was masked. Words shorter than minLength are left alone.
    /// </summary>
    public static bool filter(string source, out string result, int minLength, bool keepFirst, bool keepLast, string replaceChar)
    {
        result = source ?? "";
        StringBuilder sb = new StringBuilder(result);
        bool found = false;
        int start = 0;
        while (start < result.Length)
        {
            int index = IllegalWordDetection.Find(result, start, out int length);
            if (index < 0)
            {
                break;
            }
            if (length >= minLength)
            {
                found = true;
                int from = keepFirst ? index + 1 : index;
                int to = keepLast ? index + length - 1 : index + length;
                for (int i = from; i < to; i++)
                {
                    sb[i] = replaceChar[0];
                }
            }
            start = index + length;
        }
        result = sb.ToString();
        return found;
    }
}
