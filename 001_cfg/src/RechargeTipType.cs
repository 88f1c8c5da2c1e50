/// <summary>
/// What a recharge pays for; RechargeTipPanel shows the amount of crystals or the item text by it.
/// </summary>
public enum RechargeTipType
{
    common,
    magicCore,
    customMagicCore,
    supreCard,
    monthCard,
    invest,
    superSell,
    treasureHunt,
    battleSpeed,
}
