/// <summary>
/// REAL_DATA is zero and so the default source.
/// </summary>
public enum ITEM_INFO_SHOW_TYPE
{
    REAL_DATA,
    TEMPLATE,
}
