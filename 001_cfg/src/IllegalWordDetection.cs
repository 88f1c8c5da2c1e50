using System;
using System.Collections.Generic;

/// <summary>
/// The banned-word list (badword.bytes) that WordFilter masks.
/// </summary>
public static class IllegalWordDetection
{
    private static readonly List<string> m_Words = new List<string>();

    public static IReadOnlyList<string> Words
    {
        get { return m_Words; }
    }

    public static void Init(string[] words)
    {
        m_Words.Clear();
        foreach (string word in words)
        {
            string w = word.Trim();
            if (w.Length > 0)
            {
                m_Words.Add(w);
            }
        }
        // Longest first, so a longer banned word is masked whole before a word inside it.
        m_Words.Sort((a, b) => b.Length.CompareTo(a.Length));
    }

    /// <summary>
    /// Index of the first banned word at or after start (and its length); -1 when none.
    /// </summary>
    public static int Find(string text, int start, out int length)
    {
        int best = -1;
        length = 0;
        foreach (string word in m_Words)
        {
            int index = text.IndexOf(word, start, StringComparison.OrdinalIgnoreCase);
            if (index >= 0 && (best < 0 || index < best))
            {
                best = index;
                length = word.Length;
            }
        }
        return best;
    }
}
