/*
 * Binds a create-team button from a prefab's reference collector and shows or hides that prefab as
 * party data changes. InitGeneralObjects takes the button from slot 0 of the reference map and
 * then subscribes. ClearGeneralObjects unsubscribes before it drops the references. SetData
 * supplies the toggle that decides whether visibility is updated at all.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
public class Com_CreateTeam : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/missionsidebarpanel/com_createteam.prefab";
    public ReferenceCollector collector;
    public CustomButton m_Btn_CreateTeam;
    Toggle m_Tog_Team;
    void OnInit()
    {
        m_Btn_CreateTeam.onClick.AddListener(OnClickCreateTeam);
        PlayerDataHolder.OnPartyInfoChanged += OnPartyInfoChanged;
    }
    void OnClear()
    {
        m_Tog_Team = null;
        PlayerDataHolder.OnPartyInfoChanged -= OnPartyInfoChanged;
    }
    public string GetResPath()
    {
        return RESPATH;
    }

    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            InitGeneralObjects(collector);
        }
    }
    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        Object[] objects = collector.ReferenceMap;
        m_Btn_CreateTeam = objects[0] as CustomButton;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Btn_CreateTeam = null;
    }

    /// <summary>
    /// Runs only while the supplied toggle is on, so SetData must have been called first. The panel
    /// stays visible when there is no team data, its first entry is null, or that entry's UseFlag
    /// is 0; otherwise it is hidden.
    /// </summary>
    private void OnPartyInfoChanged()
    {
        if (this.m_Tog_Team.isOn)
        {
            bool flag = PlayerDataHolder.teamData == null || PlayerDataHolder.teamData[0] == null || PlayerDataHolder.teamData[0].UseFlag == 0;
            collector.gameObject.SetActive(flag);
        }
    }
   
    void OnClickCreateTeam()
    {
        Manager<TeamManager>.Instance.SendOperation("创建队伍", "");
    }

    public void SetData(Toggle tog)
    {
        m_Tog_Team = tog;
    }
}
