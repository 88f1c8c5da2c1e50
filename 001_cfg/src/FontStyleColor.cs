/// <summary>
/// Font colour choices with explicit values, from Blue at zero.
/// </summary>
public enum FontStyleColor
{
    Blue = 0,
    Green = 1,
    Red = 2,
    Yellow = 3,
    Orange = 4,
}
