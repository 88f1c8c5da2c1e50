/// <summary>
/// The status looks of a battle role. The normal debuffs (sleep, drunkenness, confusion,
/// forgetting) end on a hit; poison and stone keep their own looks.
/// </summary>
public class DebuffEffectManager
{
    private const BC_FLAG NORMAL_DEBUFFS = BC_FLAG.ABNORMAL_SLEEP | BC_FLAG.ABNORMAL_INEBRIETY | BC_FLAG.ABNORMAL_CONFUSION | BC_FLAG.ABNORMAL_FORGET;

    private readonly BattleRole m_Role;

    public DebuffEffectManager(BattleRole role)
    {
        m_Role = role;
    }

    /// <summary>
    /// Shows poison and stone as the role's status flags say.
    /// </summary>
    public void Refresh()
    {
        BC_FLAG status = m_Role.RoleData.status;
        m_Role.Entity.DisplaySys.SetPoison(status.HasFlag(BC_FLAG.ABNORMAL_POISON));
        m_Role.Entity.DisplaySys.SetStony(status.HasFlag(BC_FLAG.ABNORMAL_STONE));
    }

    public void ClearNormalDebuffEffect()
    {
        m_Role.RoleData.status &= ~NORMAL_DEBUFFS;
        Refresh();
    }
}
