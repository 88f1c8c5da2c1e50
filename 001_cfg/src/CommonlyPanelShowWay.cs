/// <summary>
/// Argument codes of CommonlyPanel.Open: 1 = the common way every caller opens it.
/// </summary>
public static class CommonlyPanelShowWay
{
    public const int Common = 1;
}
