/// <summary>
/// Game phase: LOGIN at zero, then GAME at one, implicitly numbered.
/// </summary>
public enum GAME_TYPE
{
    LOGIN = 0,
    GAME,
}
