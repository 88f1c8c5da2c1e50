using System;

/// <summary>
/// What SelectNumPanel asks: texts, the largest number and the callback with the chosen number.
/// </summary>
public class SelectNumData
{
    public string title;

    public string message;

    public string numtext;

    public string submitname;

    public string cancelname;

    public string defaultnum;

    public int maxItemNum;

    public Action<int> _callback;
}
