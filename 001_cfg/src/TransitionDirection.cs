/// <summary>
/// In covers the screen for a change, Out uncovers it.
/// </summary>
public enum TransitionDirection
{
    In,
    Out,
}
