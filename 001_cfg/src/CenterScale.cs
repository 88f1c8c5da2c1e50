/// <summary>
/// The transition that opens from the screen centre (entering the game).
/// </summary>
public class CenterScale : TransitionEffectBase
{
}
