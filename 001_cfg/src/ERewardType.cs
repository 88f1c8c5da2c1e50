/// <summary>
/// Proto_AwardData.Tp of a reward: 1 = item, 2 = pet, 3 = money (Id then names the EMoneyType).
/// </summary>
public enum ERewardType
{
    Item = 1,
    Pet = 2,
    Gold = 3,
}
