/// <summary>
/// Kind of a shop good (Proto_ShopItemData.Item[].Tp): 1 item, 2 pet, 3 currency.
/// </summary>
public enum GOODS_TYPE
{
    GOODS_ITEM = 1,
    GOODS_PET = 2,
    GOODS_MONEY = 3,
}
