/// <summary>
/// Events of ShopManager (its OnEvent); the argument is the shop reply.
/// </summary>
public enum SHOP_TYPE_EVENT
{
    /// <summary>
    /// A whole tab of goods.
    /// </summary>
    REFRESH,
    /// <summary>
    /// One item of the open tab.
    /// </summary>
    REFRESH_ONE,
}
