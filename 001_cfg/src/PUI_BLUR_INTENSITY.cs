/// <summary>
/// Constructor flag of FruityBoxPanel (background blur); nothing is blurred here.
/// </summary>
public enum PUI_BLUR_INTENSITY
{
    NONE = 0,
}
