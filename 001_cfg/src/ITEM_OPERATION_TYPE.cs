/// <summary>
/// List types of the server item list (Proto_CS_ItemList.ListType): 1 = use an item.
/// </summary>
public static class ITEM_OPERATION_TYPE
{
    public const int ITEM_USE = 1;
}
