/*
 * Drives one slot in a list of job schemes. InitGeneralObjects binds the prefab's references by
 * position from a ReferenceCollector and then wires the three buttons. SetData fills the slot from
 * the job list entry at its index, or shows a locked placeholder when the list is too short. The
 * click handlers rely on the fields SetData stored: selecting reports the scheme id and slot index
 * to the caller, the lock button sends a change-job request, and delete first asks for
 * confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System;
using cfg;

public class Com_SwitchJob : IUIGeneral
{
	public const string RESPATH = "assets/res/prefabs/ui/panels/roleinfopanel/com_switchjob.prefab";
	/// <summary>
	/// ReferenceCollector
	/// </summary>
	public ReferenceCollector collector;
	/// <summary>
	/// m_Obj_Info
	/// </summary>
	public GameObject m_Obj_Info;
	/// <summary>
	/// m_Img_Selected
	/// </summary>
	public Image m_Img_Selected;
	/// <summary>
	/// m_Img_JobFlg
	/// </summary>
	public Image m_Img_JobFlg;
	/// <summary>
	/// m_Txt_Name
	/// </summary>
	public TextMeshProUGUI m_Txt_Name;
	/// <summary>
	/// m_Btn_Selected
	/// </summary>
	public Button m_Btn_Selected;
	/// <summary>
	/// m_Btn_Delete
	/// </summary>
	public CustomButton m_Btn_Delete;
	/// <summary>
	/// m_Img_Curr
	/// </summary>
	public Image m_Img_Curr;
	/// <summary>
	/// m_Obj_Lock
	/// </summary>
	public GameObject m_Obj_Lock;
	/// <summary>
	/// m_Btn_Lock
	/// </summary>
	public Button m_Btn_Lock;
	//End
	
	System.Action<int, int> m_action;
	/// <summary>
	/// Job config key from the list entry; used only to look up the jobs table for the flag sprite
	/// and name.
	/// </summary>
	int m_JobId;
	string m_Uid;
	int m_Index;
	string m_name;
	/// <summary>
	/// Scheme id from the entry's Index; compared with nowId to mark the current scheme, and passed
	/// to the select callback and the delete request.
	/// </summary>
	int m_SchemeId;
	/// <summary>
	/// Copied from the entry's Del flag; it both hides the delete button and makes
	/// OnClickDeleteCallback refuse deletion.
	/// </summary>
	bool m_Detele;

	/// <summary>
	/// Runs at the end of InitGeneralObjects because it dereferences the buttons that were just
	/// bound.
	/// </summary>
	private void OnInit()
	{
		m_Btn_Selected.onClick.AddListener(OnClickItemCallback);
		m_Btn_Lock.onClick.AddListener(OnClickLockCallback);
		m_Btn_Delete.onClick.AddListener(OnClickDeleteCallback);
	}

	private void OnClear()
	{
		
	}

	public string GetResPath()
    {
        return RESPATH;
    }

	/// <summary>
	/// If the object has no ReferenceCollector, nothing is bound and the fields stay as they were.
	/// </summary>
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
        // Slot order in ReferenceMap must match these assignments; an entry of the wrong type
        // becomes null through the as cast.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        m_Obj_Info = objs[0] as GameObject;
        m_Img_Selected = objs[1] as Image;
        m_Img_JobFlg = objs[2] as Image;
        m_Txt_Name = objs[3] as TextMeshProUGUI;
        m_Btn_Selected = objs[4] as Button;
        m_Btn_Delete = objs[5] as CustomButton;
        m_Img_Curr = objs[6] as Image;
        m_Obj_Lock = objs[7] as GameObject;
        m_Btn_Lock = objs[8] as Button;
		OnInit();
    }
	
	public void ClearGeneralObjects()
    {
		OnClear();
        this.collector = null;
        m_Obj_Info = null;
        m_Img_Selected = null;
        m_Img_JobFlg = null;
        m_Txt_Name = null;
        m_Btn_Selected = null;
        m_Btn_Delete = null;
        m_Img_Curr = null;
        m_Obj_Lock = null;
        m_Btn_Lock = null;
	}

	/// <summary>
	/// index is the slot position; joblist.Count &gt; index decides filled versus locked, e.g.
	/// Count 2 with index 2 gives a locked slot.
	/// </summary>
	public void SetData(string uid, int index, List<Proto_SwitchJob> joblist, int nowId, System.Action<int, int> action)
    {
		m_Uid = uid;
		m_action = action;
		m_Index = index;

		if(joblist.Count > index)
		{
			m_JobId = joblist[index].Jbid;
			m_SchemeId = joblist[index].Index;
			m_Detele = joblist[index].Del;
			// JOBFLG names a sprite file under the common atlas folder and JOBSNAME is the shown
			// name.
			var cfg = Manager<ConfigManager>.Instance.GetTbJobsConfig().GetOrDefault(m_JobId);
			if(!string.IsNullOrEmpty(cfg.JOBFLG))
			{
				SpriteLoaderExtension.LoadSpriteFromProject(m_Img_JobFlg, "assets/res/art/ui/atlastex/common_moli/" + cfg.JOBFLG + ".png");
			}
			else
			{
				// Clears the sprite so a reused slot does not keep the previous job's flag.
				SpriteLoader.Get(m_Img_JobFlg.gameObject).SetToNull();
			}
			m_Txt_Name.text = cfg.JOBSNAME;
			m_name = cfg.JOBSNAME;
			m_Btn_Delete.gameObject.SetActive(m_Detele);
			m_Img_Curr.gameObject.SetActive(nowId == m_SchemeId);
			
			m_Obj_Info.SetActive(true);
			m_Obj_Lock.SetActive(false);
		}else{
			// Slots past the end of the list show only the lock, whose button goes to
			// OnClickLockCallback.
			m_Obj_Info.SetActive(false);
			m_Obj_Lock.SetActive(true);
		}
	}

	void OnClickItemCallback()
	{
		// The null-conditional makes a click before SetData do nothing.
		m_action?.Invoke(m_SchemeId, m_Index);
	}

	void OnClickLockCallback()
	{
		// Passes -1 instead of a scheme id.
		Manager<RoleManager>.Instance.SendChangeJob("开通储存", m_Uid, -1);
	}

	void OnClickDeleteCallback()
	{
		if(m_Detele)
		{
			// The prompt shows a 1-based slot number: index 0 is shown as 1.
			var str = String.Format("您是否删除第{0}个{1}职业 ? (删除后该职业将消失)",m_Index + 1,m_name);
			// The lambda reads m_Uid and m_SchemeId when the user confirms, so a SetData call in
			// between would change what is deleted.
			Manager<NotifyManager>.Instance.ShowMessageBox(str, "确认删除",()=>{
					Manager<RoleManager>.Instance.SendChangeJob("删除职业", m_Uid, m_SchemeId);
				});
		}else{
			// Slots whose Del flag is false show a tip instead of deleting.
			Manager<NotifyManager>.Instance.Tip("默认职业方案不可以删除哦！");
		}
	}

	public void ShowSelected(bool show)
    {
        m_Img_Selected.gameObject.SetActive(show);
    }
}
