/*
 * Wraps one task row. The name text, description text and focus marker come from reference-map
 * slots 0 to 2, and the row's own Button is wired in OnInit and unwired in OnClear. Com_Task calls
 * SetData for each row it shows and reads m_Txt_Description's line count to size the row.
 */
using Hotfix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Com_TaskItem : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/missionsidebarpanel/com_taskitem.prefab";
    public ReferenceCollector collector;
    public TextMeshProUGUI m_Txt_Name;
    public TextMeshProUGUI m_Txt_Description;
    public GameObject m_Obj_Focus;
    MissionData m_Info;
    Button m_Button;
    void OnInit()
    {
        m_Button = collector.GetComponent<Button>();
        m_Button.onClick.AddListener(OnClickTask);
    }
    void OnClear()
    {
        m_Info = null;
        m_Button.onClick.RemoveListener(OnClickTask);
        m_Button = null;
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
        m_Txt_Name = objects[0] as TextMeshProUGUI;
        m_Txt_Description = objects[1] as TextMeshProUGUI;
        m_Obj_Focus = objects[2] as GameObject;
        OnInit();
    }
    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Txt_Name = null;
        m_Txt_Description = null;
        m_Obj_Focus = null;
    }

    /// <summary>
    /// Starts the task only when it has a non-zero move point and the left mouse button was
    /// released this frame; otherwise it shows the reach hint if one is set.
    /// </summary>
    void OnClickTask()
    {
        if (m_Info.scriptData.movePoint != Vector3Int.zero && Input.GetMouseButtonUp(0))
        {
            Manager<TaskManager>.Instance.RunTask(m_Info);
        }
        else
        {
            if (!string.IsNullOrEmpty(m_Info.scriptData.reachHint))
            {
                Manager<NotifyManager>.Instance.Tip(m_Info.scriptData.reachHint);
            }
        }
    }
    public void SetData(MissionData info)
    {
        m_Info = info;
        m_Txt_Name.text = info.title;
        // Spaces are stripped before display, and the mesh is rebuilt at once so that
        // textInfo.lineCount reflects this text when Com_Task sizes the row. The focus marker
        // shows on the row whose group is the running task.
        m_Txt_Description.text = info.description.Replace(" ", "");
        m_Txt_Description.ForceMeshUpdate(true);
        m_Obj_Focus.SetActive(info.GroupId == Manager<TaskManager>.Instance.RunTaskId);
    }

}
