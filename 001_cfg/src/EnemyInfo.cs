/// <summary>
/// An enemy's name with its level range, minLv through maxLv.
/// </summary>
public struct EnemyInfo
{
    public string name;
    public int minLv;
    public int maxLv;
}
