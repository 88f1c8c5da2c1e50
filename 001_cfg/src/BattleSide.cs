/// <summary>
/// The two sides of a battle as the server numbers them (Proto_BattleChar.Side).
/// </summary>
public static class BattleSide
{
    public const int Player = 0;
    public const int Enemy = 1;
}
