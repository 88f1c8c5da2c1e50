/// <summary>
/// Screen effects announced on EventCenter.ScreenEffect: FRONT when a map change or battle
/// transition begins, BACK when it ends.
/// </summary>
public enum SCREEN_EFFECT_TYPE
{
    MAP_FRONT,
    MAP_BACK,
    MAP_CLOSE,
    BATTLE_ENTER_FRONT,
    BATTLE_ENTER_BACK,
    BATTLE_OUT_FRONT,
    BATTLE_OUT_BACK,
}
