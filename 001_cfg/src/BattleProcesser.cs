/// <summary>
/// Battle side of the game manager: leaving a battle on the player's demand.
/// </summary>
public class BattleProcesser : ProcesserBase
{
    public BattleProcesser(GameManagerHotfix gameManagerHotfix) : base(gameManagerHotfix)
    {
    }

    /// <summary>
    /// Drops the running battle on the client side and announces the exit.
    /// </summary>
    public void ForceExitBattle()
    {
        if (!BattleDataHolder.IsInBattle)
        {
            return;
        }
        BattleDataHolder.IsInBattle = false;
        SingletonExt<EventCenter>.Instance.ExitBattle.Dispatch();
    }
}
