/// <summary>
/// Events of RoleManager (its OnEvent) to the open panels; the argument is the reply or value that
/// the event names. Values are implicit from zero; append new events at the end.
/// </summary>
public enum ROLE_TYPE_EVENT
{
    GAME_ENTER,
    GAME_COMPLETED,
    CHANGE_PLAYER,
    SELECT_OBJ,
    HPFP,
    HPMPADD,
    PLAYER_BUFF,
    PLAYER_SKILLS,
    SKILL_EXCHANGE,
    BP_EVENT,
    CHANGE_JOB,
    CRYSTAL,
    BANK_MESSAGE,
    ACCOUNT_BANK,
    BUY_VIGOR,
    ROLE_VIGOR_UPDATE,
    UPDATE_INJURY,
    AUTO_BATTLE,
    NEARBY,
    APPLY_INFO,
    APPLY_OPERATE_FRIEND,
    OTHER_CODE,
}
