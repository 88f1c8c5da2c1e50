/// <summary>
/// Floating animation styles; Default is zero, so unset values use it.
/// </summary>
public enum FloatingAnimationType
{
    Default,
    Multiply
}
