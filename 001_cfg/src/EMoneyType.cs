/// <summary>
/// Proto_AwardData.Id of a money reward (ERewardType.Gold): magic coins, experience share, fame, crystal experience.
/// </summary>
public enum EMoneyType
{
    Gold = 0,
    Exp = 1,
    Fame = 2,
    CrystalExp = 3,
}
