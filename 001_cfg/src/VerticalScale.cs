/// <summary>
/// The transition that closes and opens vertically (changing maps).
/// </summary>
public class VerticalScale : TransitionEffectBase
{
}
