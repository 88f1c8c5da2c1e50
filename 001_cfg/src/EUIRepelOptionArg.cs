/// <summary>
/// Carries EUIRepelOption into the UIPanel constructor; a plain enum parameter there would make the
/// calls that pass a literal 0 ambiguous.
/// </summary>
public struct EUIRepelOptionArg
{
    public EUIRepelOption value;

    public static implicit operator EUIRepelOptionArg(EUIRepelOption option)
    {
        return new EUIRepelOptionArg { value = option };
    }
}
