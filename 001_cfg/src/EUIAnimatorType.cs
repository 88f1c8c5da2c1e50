/// <summary>
/// Constructor flag of PetBookPanel (open animation).
/// </summary>
public enum EUIAnimatorType
{
    None = 0,
}
