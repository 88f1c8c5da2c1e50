/// <summary>
/// Prefab paths of common widgets, named after the path.
/// </summary>
public static class RESNAME
{
    public const string PREFABS_UI_COMMON_OLD_COM_CURRENCY_PREFAB = "assets/res/prefabs/ui/common/old/com_currency.prefab";
    public const string PREFABS_UI_COMMON_COM_GOSTEQUIP_PREFAB = "assets/res/prefabs/ui/common/com_gostequip.prefab";
    public const string PREFABS_UI_COMMON_COM_GREENBATEPX_PREFAB = "assets/res/prefabs/ui/common/com_greenbatepx.prefab";
}
