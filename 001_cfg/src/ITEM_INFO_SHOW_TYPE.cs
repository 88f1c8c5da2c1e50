/// <summary>
/// INFO (a real item) is zero and so the default source.
/// </summary>
public enum ITEM_INFO_SHOW_TYPE
{
    INFO,
    TEMPLATE,
}
