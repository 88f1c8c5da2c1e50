/*
 * Runs the mission sidebar panel, which uses two toggles to switch between a task view, a team
 * view and a create-team view, and slides its content in and out with DOTween. The right arrow
 * collapses or expands the main area. The repel hooks hide the content and slide the outer area
 * away when another panel pushes this one aside, and bring it back when that ends. OnShow wires
 * the toggles and passes the team toggle to both team views, and Update forwards to the team view
 * so its tip can close on outside clicks.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionSidebarPanel : UIPanel, IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/missionsidebarpanel/missionsidebarpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main1;
    public CustomButton m_Btn_RightArrow;
    public GameObject m_Obj_Main;
    public GameObject m_Obj_GuildBar;
    public CustomToggle m_Tog_Task;
    public CustomToggle m_Tog_Team;
    public Com_Task m_Com_Task;
    public Com_Team m_Com_Team;
    public Com_CreateTeam m_Com_CreateTeam;
    /// <summary>
    /// Whether the main area is expanded. The arrow flips it, and the repel show animation reads it
    /// to choose the arrow's facing.
    /// </summary>
    bool isExpand = true;
    /// <summary>
    /// Seconds into a normal slide after which the arrow's scale is flipped; the repel variant uses
    /// 0.02 instead.
    /// </summary>
    float targetTimeForCallback = 0.05f;
    /// <summary>
    /// Guards the flip so it runs once per show tween, even though the tween's OnUpdate fires on
    /// every tween frame.
    /// </summary>
    bool callbackExecuted;
    RectTransform m_MainRect;
    RectTransform m_MainRect1;
    RectTransform m_RightArrowRect;

    public string GetResPath() { return RESPATH; }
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
        // References are read by fixed position, so the prefab's collector order must match: 0 to
        // 5 are objects, the arrow button and the toggles, and 6 to 8 are the three child views.
        UnityEngine.Object[] objs = collector.ReferenceMap;
        {
            m_Obj_Main1 = objs[0] as GameObject;
            m_Btn_RightArrow = objs[1] as CustomButton;
            m_Obj_Main = objs[2] as GameObject;
            m_Obj_GuildBar = objs[3] as GameObject;
            m_Tog_Task = objs[4] as CustomToggle;
            m_Tog_Team = objs[5] as CustomToggle;
            {
                m_Com_Task = new Com_Task();
                m_Com_Task.InitGeneralObjects(objs[6] as ExportUI);
            }
            {
                m_Com_Team = new Com_Team();
                m_Com_Team.InitGeneralObjects(objs[7] as ExportUI);
            }
            {
                m_Com_CreateTeam = new Com_CreateTeam();
                m_Com_CreateTeam.InitGeneralObjects(objs[8] as ExportUI);
            }
        }
    }
    public void ClearGeneralObjects()
    {
        collector = null;
        {
            m_Obj_Main1 = null;
            m_Btn_RightArrow = null;
            m_Obj_Main = null;
            m_Obj_GuildBar = null;
            m_Tog_Task = null;
            m_Tog_Team = null;
            {
                m_Com_Task.ClearGeneralObjects();
                m_Com_Task = null;
            }
            {
                m_Com_Team.ClearGeneralObjects();
                m_Com_Team = null;
            }
            {
                m_Com_CreateTeam.ClearGeneralObjects();
                m_Com_CreateTeam = null;
            }
        }
    }

    public MissionSidebarPanel()
        : base(EUILayer.PopUpLayer, EUIRepelType.Direct, EUIRepelType.FullScreen)
    {
        // Places the panel in its own custom repel group in addition to the layer and repel types
        // passed to the base.
        customRepelGroupId = (int)EUIRepelGroup.MissionSidebarPanel;
    }

    protected override void OnShow()
    {
        // The rect lookups are cached for the tweens. m_MainRect is also handed to TaskManager and
        // cleared again in OnDestroy.
        m_RightArrowRect = m_Btn_RightArrow.GetComponent<RectTransform>();
        m_MainRect = m_Obj_Main.GetComponent<RectTransform>();
        m_MainRect1 = m_Obj_Main1.GetComponent<RectTransform>();
        Manager<TaskManager>.Instance.TaskRect = m_MainRect;
        m_Btn_RightArrow.onClick.AddListener(OnClickRightArrow);
        m_Tog_Task.onValueChanged.AddListener(OnClickTask);
        m_Tog_Team.onValueChanged.AddListener(OnClickTeam);
        m_Tog_Task.IsOn = true;
        // Both team views receive the team toggle so they can check whether the team tab is
        // active.
        m_Com_Team.SetData(m_Tog_Team);
        m_Com_CreateTeam.SetData(m_Tog_Team);
        NeedUpdate = true;
    }

    protected override void OnDestroy()
    {
        Manager<TaskManager>.Instance.TaskRect = null;
        m_MainRect = null;
        m_MainRect1 = null;
        m_RightArrowRect = null;
    }

    protected override void OnCustomCancelRepel()
    {
        // Waits four frames before sliding the outer area back in with the repel variant.
        CommonUtils.DelayFrameDoAction(4, () =>
        {
            PlayShow(true, true);
        });
    }

    protected override void OnCustomRepel()
    {
        // Content is hidden at once, and the outer area slides out four frames later.
        m_Btn_RightArrow.gameObject.SetActive(false);
        m_Obj_Main1.SetActive(false);
        m_Obj_Main.SetActive(false);
        CommonUtils.DelayFrameDoAction(4, () =>
        {
            PlayShow(false, true);
        });
    }

    /// <summary>
    /// Set once the task tab has been switched on and cleared by the team tab. A further on-report
    /// from the task toggle while it is still set opens the full task panel instead of switching
    /// views.
    /// </summary>
    bool isOpenClickTask = false;

    void OnClickTask(bool ison)
    {
        if (ison)
        {
            //双击task，打开任务面板
            if (isOpenClickTask)
            {
                UIManager.GetUIPanel<taskPanel>().Open();
            }
            else
            {
                m_Com_Task.collector.gameObject.SetActive(true);
                m_Com_CreateTeam.collector.gameObject.SetActive(false);
                m_Com_Team.collector.gameObject.SetActive(false);
            }
            isOpenClickTask = true;
        }
    }

    void OnClickTeam(bool ison)
    {
        if (ison)
        {
            m_Com_Task.collector.gameObject.SetActive(false);

            // Same empty-team rule as Com_Team.RefreshUi: no teamData, no slot 0, or UseFlag 0
            // shows the create-team view instead of the team list.
            bool isEmpty = PlayerDataHolder.teamData == null || PlayerDataHolder.teamData[0] == null || PlayerDataHolder.teamData[0].UseFlag == 0;
            m_Com_CreateTeam.collector.gameObject.SetActive(isEmpty);
            m_Com_Team.collector.gameObject.SetActive(!isEmpty);

            isOpenClickTask = false;
        }
    }

    /// <summary>
    /// flg chooses show or hide. open chooses the repel variant, which moves m_MainRect1 in 0.05 s
    /// with the flip at 0.02 s. Otherwise m_MainRect and the arrow slide with OutBack over 0.25 s,
    /// with the flip at 0.05 s.
    /// </summary>
    void PlayShow(bool flg, bool open = false)
    {
        float innertime = 0.25f;
        float ttime = targetTimeForCallback;
        if (open)
        {
            innertime = 0.05f;
            ttime = 0.02f;
        }
        if (flg)
        {
            callbackExecuted = false;
            Tween twn = null;
            if (open)
            {
                m_Obj_Main1.SetActive(true);
                m_Btn_RightArrow.gameObject.SetActive(true);

                // The target 189.71 - 189.71 is 0, the position the hide branch leaves when it
                // tweens the same rect to 189.71. The arrow scale follows isExpand: (-1, 1, 1)
                // when expanded, one otherwise.
                twn = m_MainRect1.DOAnchorPosX(189.71f - 189.71f, innertime)
              .SetEase(Ease.Unset).OnComplete(() =>
              {
              }).OnUpdate(() =>
              {
                  if (!callbackExecuted && twn.Elapsed() >= ttime)
                  {
                      if (isExpand)
                      {
                          m_Btn_RightArrow.OriginScale = new Vector3(-1, 1, 1);
                      }
                      else
                      {
                          m_Btn_RightArrow.OriginScale = Vector3.one;
                      }
                      callbackExecuted = true;
                  }
              });
                m_Obj_Main.SetActive(true);
            }
            else
            {
                // Normal expand: the arrow moves to -321.4 and the main rect to 1.69, and the
                // arrow is flipped once 0.05 s have elapsed.
                m_RightArrowRect.DOAnchorPosX(-321.4f, innertime).SetEase(Ease.OutBack);

                twn = m_MainRect.DOAnchorPosX(1.69f, innertime)
              .SetEase(Ease.OutBack).OnUpdate(() =>
              {
                  if (!callbackExecuted && twn.Elapsed() >= ttime)
                  {
                      m_Btn_RightArrow.OriginScale = new Vector3(-1, 1, 1);
                      callbackExecuted = true;
                  }
              });
                m_Obj_Main.SetActive(true);
            }
        }
        else
        {
            if (open)
            {
                m_Btn_RightArrow.gameObject.SetActive(false);
                // The main object is deactivated only when the slide completes, so it stays
                // visible during the tween.
                m_MainRect1.DOAnchorPosX(189.71f, innertime)
              .SetEase(Ease.Unset).OnComplete(() =>
              {
                  m_Obj_Main.SetActive(false);
              });
                m_Btn_RightArrow.OriginScale = Vector3.one;
            }
            else
            {
                // Normal collapse: the arrow returns to -5.599976 and the main rect moves to 400
                // before being deactivated, while the arrow scale resets at once.
                m_RightArrowRect.DOAnchorPosX(-5.599976f, innertime).SetEase(Ease.OutBack);

                m_MainRect.DOAnchorPosX(400, innertime)
                .SetEase(Ease.OutBack).OnComplete(() =>
                {
                    m_Obj_Main.SetActive(false);
                });
                m_Btn_RightArrow.OriginScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Each click flips isExpand and plays the normal, non-repel animation for the new state.
    /// </summary>
    private void OnClickRightArrow()
    {
        isExpand = !isExpand;
        if (isExpand)
        {
            PlayShow(true);
        }
        else
        {
            PlayShow(false);
        }
    }
    protected override void Update()
    {
        // Lets the team view check for clicks outside its tip.
        m_Com_Team.OnUpdate();
    }
}
