using Hotfix.Core;

/// <summary>
/// Events shared across the hot-update part: the frame beat, the connection, battles, map loads
/// and screen effects.
/// </summary>
public class EventCenter : SingletonExt<EventCenter>
{
    /// <summary>
    /// Dispatched once a frame by GameManagerHotfix.
    /// </summary>
    public MEvent UpdateBeat = MEvent.Create();

    public MEvent OnConnect = MEvent.Create();

    public MEvent OnDisconnect = MEvent.Create();

    public MEvent EnterBattle = MEvent.Create();

    public MEvent ExitBattle = MEvent.Create();

    /// <summary>
    /// The argument is the floor being loaded.
    /// </summary>
    public MEvent<int> BeginLoadMap = MEvent<int>.Create();

    public MEvent<int> EndLoadMap = MEvent<int>.Create();

    public MEvent<ENRER_GAME_TYPE> EnrerGame = MEvent<ENRER_GAME_TYPE>.Create();

    public MEvent<SCREEN_EFFECT_TYPE> ScreenEffect = MEvent<SCREEN_EFFECT_TYPE>.Create();

    public MEvent<SCREEN_TYPE> ScreenTransiton = MEvent<SCREEN_TYPE>.Create();
}
