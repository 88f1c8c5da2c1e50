/// <summary>
/// What a battle role shows: the server's fighter record, its status flags and whether it is a
/// level-one (capturable) unit.
/// </summary>
public class BattleRoleData
{
    public Proto_BattleChar Char;
    public BC_FLAG status;
    public bool LevelOneFlag;
}
