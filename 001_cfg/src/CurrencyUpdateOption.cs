/// <summary>
/// Ids of RoleManager.SendPlayerUpdate.
/// </summary>
public static class CurrencyUpdateOption
{
    /// <summary>
    /// The main character's data, with its recovered vigor.
    /// </summary>
    public const int RecoverVigor = 1;
}
