using System.Collections.Generic;
using cfg.Task;

/// <summary>
/// A quest sub-category of the quest log: its config row and the quests of the selected character
/// that belong to it, in quest order.
/// </summary>
public class MissionSecondTypeData
{
    public MissionMain2Config TypeData { get; private set; }
    private readonly List<MissionData> m_Missions = new List<MissionData>();

    public int ChildCount
    {
        get { return m_Missions.Count; }
    }

    public MissionSecondTypeData(MissionMain2Config typeData)
    {
        TypeData = typeData;
        var missions = MissionDataHolder.DataDic;
        if (missions == null)
        {
            return;
        }
        foreach (int id in MissionDataHolder.DataList)
        {
            MissionData mission;
            if (missions.TryGetValue(id, out mission) && mission.type2 == typeData.ID)
            {
                m_Missions.Add(mission);
            }
        }
    }

    public MissionData GetChildItemDataByIndex(int index)
    {
        if (index < 0 || index >= m_Missions.Count)
        {
            return null;
        }
        return m_Missions[index];
    }

    /// <summary>
    /// How many of the quests are done.
    /// </summary>
    public int GetAllMissionState()
    {
        int count = 0;
        foreach (MissionData mission in m_Missions)
        {
            if (mission.taskstatus == MissionStatus.Ended)
            {
                count++;
            }
        }
        return count;
    }
}
