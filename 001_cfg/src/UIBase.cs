/// <summary>
/// Common base of panels and child panels; a child panel names its parent through it.
/// </summary>
public abstract class UIBase
{
}
