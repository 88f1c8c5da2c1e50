/// <summary>
/// Constructor flag of BattleSkillPanel.
/// </summary>
public enum OnePanelStayMode
{
    None = 0,
}
