using System.Collections.Generic;

/// <summary>
/// A quest category of the quest log (main-line type): its name and its sub-categories, in
/// config order.
/// </summary>
public class MissionTypeData
{
    public int Type { get; private set; }
    public string TypeName;
    public List<MissionSecondTypeData> m_missionSecondTypeDatas = new List<MissionSecondTypeData>();

    public int ChildCount
    {
        get { return m_missionSecondTypeDatas.Count; }
    }

    public MissionTypeData(int type)
    {
        Type = type;
        foreach (var config in MissionDataHolder.DataSecondTypeDic.Values)
        {
            if (config.Type == type)
            {
                m_missionSecondTypeDatas.Add(new MissionSecondTypeData(config));
            }
        }
    }

    public MissionSecondTypeData GetChildItemDataByIndex(int index)
    {
        if (index < 0 || index >= m_missionSecondTypeDatas.Count)
        {
            return null;
        }
        return m_missionSecondTypeDatas[index];
    }
}
