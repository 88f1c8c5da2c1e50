/// <summary>
/// One skill of a pet as the skill tooltip reads it (SkillManager.ShowSkill).
/// </summary>
public class PetSkillData
{
    public string name = "";
    public string memo = "";
    public int icon;
    public int level;

    /// <summary>
    /// The FP cost.
    /// </summary>
    public int forcepoint;
}
