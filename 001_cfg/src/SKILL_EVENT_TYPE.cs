/// <summary>
/// Events of SkillManager (its OnEvent): the learn/forget skill windows and the skill tooltip.
/// </summary>
public enum SKILL_EVENT_TYPE
{
    /// <summary>
    /// Player learn/forget reply for the open PlayerLearnSkillPanel; the argument is the Proto_SC_Skill.
    /// </summary>
    PLAYER,
    /// <summary>
    /// Pet learn/forget reply for the open PetLearnSkillPanel; the argument is the Proto_SC_Skill.
    /// </summary>
    PET,
    /// <summary>
    /// Closes the skill tooltip.
    /// </summary>
    EXIT_SKILLINFO,
}
