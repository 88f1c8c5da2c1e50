/// <summary>
/// Constructor flag of PetLearnSkillPanel (background shade).
/// </summary>
public enum EUIVagueType
{
    Black = 1,
}
