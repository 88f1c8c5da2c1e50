/*
 * A chat pop-up with eleven action buttons that closes itself a few frames after a click outside
 * its main area. InitGeneralObjects fills the fields from the prefab's reference list, and
 * Open(type) stores a layout choice before the panel shows. OnShow then gives each button its
 * ActionType and moves the main area to one of two heights. Update watches for an outside click,
 * sets m_IsHide and schedules OnFrameCallback eight frames later, which does the actual Close.
 * m_TimeId tracks the one pending frame timer, so OnDestroy and any later click can cancel it.
 */
using DG.Tweening;
using Moli;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActionPanel : UIPanel, IUIGeneral
{
    /// <summary>
    /// Prefab path for this panel; GetResPath returns it unchanged.
    /// </summary>
    public const string RESPATH = "assets/res/prefabs/ui/panels/chatpanel/actionpanel.prefab";
    public ReferenceCollector collector;
    public GameObject m_Obj_Main;
    public Com_Action m_Com_Action1;
    public Com_Action m_Com_Action2;
    public Com_Action m_Com_Action3;
    public Com_Action m_Com_Action4;
    public Com_Action m_Com_Action5;
    public Com_Action m_Com_Action6;
    public Com_Action m_Com_Action7;
    public Com_Action m_Com_Action8;
    public Com_Action m_Com_Action9;
    public Com_Action m_Com_Action10;
    public Com_Action m_Com_Action11;
    public string GetResPath()
    {
        return RESPATH;
    }

    /// <summary>
    /// Does nothing when the object has no ReferenceCollector, so every field stays null and OnShow
    /// would then fail on its first dereference; the object passed in must carry one.
    /// </summary>
    public void InitGeneralObjects(GameObject collectorObj)
    {
        ReferenceCollector collector = collectorObj.GetComponent<ReferenceCollector>();
        if (collector != null)
        {
            this.InitGeneralObjects(collector);
        }
    }

    public void InitGeneralObjects(ReferenceCollector collector)
    {
        this.collector = collector;
        // The order of slots in the reference list is the contract: slot 0 is the main object and
        // slots 1 to 11 feed Com_Action1 to Com_Action11 in sequence. Reordering the prefab's
        // references shifts every field, and a slot of the wrong type becomes null through the
        // 'as' cast.
        UnityEngine.Object[] mMap = collector.ReferenceMap;
        {
            this.m_Obj_Main = mMap[0] as GameObject;
        }
        {
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[1] as Moli.ExportUI);
                this.m_Com_Action1 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[2] as Moli.ExportUI);
                this.m_Com_Action2 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[3] as Moli.ExportUI);
                this.m_Com_Action3 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[4] as Moli.ExportUI);
                this.m_Com_Action4 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[5] as Moli.ExportUI);
                this.m_Com_Action5 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[6] as Moli.ExportUI);
                this.m_Com_Action6 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[7] as Moli.ExportUI);
                this.m_Com_Action7 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[8] as Moli.ExportUI);
                this.m_Com_Action8 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[9] as Moli.ExportUI);
                this.m_Com_Action9 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[10] as Moli.ExportUI);
                this.m_Com_Action10 = com;
            }
            {
                Com_Action com = new Com_Action();
                com.InitGeneralObjects(mMap[11] as Moli.ExportUI);
                this.m_Com_Action11 = com;
            }
        }
    }

    /// <summary>
    /// Each child's ClearGeneralObjects is called before the field is dropped, so this must only
    /// run after InitGeneralObjects has created all eleven children.
    /// </summary>
    public void ClearGeneralObjects()
    {
        this.collector = null;
        this.m_Obj_Main = null;
        this.m_Com_Action1.ClearGeneralObjects();
        this.m_Com_Action1 = null;
        this.m_Com_Action2.ClearGeneralObjects();
        this.m_Com_Action2 = null;
        this.m_Com_Action3.ClearGeneralObjects();
        this.m_Com_Action3 = null;
        this.m_Com_Action4.ClearGeneralObjects();
        this.m_Com_Action4 = null;
        this.m_Com_Action5.ClearGeneralObjects();
        this.m_Com_Action5 = null;
        this.m_Com_Action6.ClearGeneralObjects();
        this.m_Com_Action6 = null;
        this.m_Com_Action7.ClearGeneralObjects();
        this.m_Com_Action7 = null;
        this.m_Com_Action8.ClearGeneralObjects();
        this.m_Com_Action8 = null;
        this.m_Com_Action9.ClearGeneralObjects();
        this.m_Com_Action9 = null;
        this.m_Com_Action10.ClearGeneralObjects();
        this.m_Com_Action10 = null;
        this.m_Com_Action11.ClearGeneralObjects();
        this.m_Com_Action11 = null;
    }

    /// <summary>
    /// m_PosType holds the value passed to Open(int). m_TimeId is 0 when no frame timer is pending.
    /// m_IsHide is true between an outside click and the delayed close.
    /// </summary>
    private int m_PosType;
    private int m_TimeId = 0;
    private bool m_IsHide = false;
    public ActionPanel() : base(EUILayer.Dialog, EUIRepelType.empty, EUIRepelType.empty)
    {
    }

    /// <summary>
    /// Stores the layout choice before opening, so OnShow can read it.
    /// </summary>
    public void Open(int type)
    {
        m_PosType = type;
        this.Open();
    }

    protected override void OnShow()
    {
        // The actions are reassigned on every show, so each button always sends the same fixed
        // action whatever it held before.
        this.m_Com_Action1.Action = ActionType.nod;
        this.m_Com_Action2.Action = ActionType.surprise;
        this.m_Com_Action3.Action = ActionType.no;
        this.m_Com_Action4.Action = ActionType.stand;
        this.m_Com_Action5.Action = ActionType.freeze;
        this.m_Com_Action6.Action = ActionType.poor;
        this.m_Com_Action7.Action = ActionType.sit;
        this.m_Com_Action8.Action = ActionType.depress;
        this.m_Com_Action9.Action = ActionType.lovelyPose;
        this.m_Com_Action10.Action = ActionType.angry;
        this.m_Com_Action11.Action = ActionType.happy;

        RectTransform mRect = m_Obj_Main.GetComponent<RectTransform>();
        // Only the y coordinate changes and x is kept: type 0 places the main area at 407.8, and
        // any other value, for example 1 or -1, uses 514.3.
        if (m_PosType == 0)
        {
            mRect.anchoredPosition = new Vector2(mRect.anchoredPosition.x, 407.8f);
        }
        else
        {
            mRect.anchoredPosition = new Vector2(mRect.anchoredPosition.x, 514.3f);
        }
        // Set on every show; the outside-click check in Update below relies on being run each
        // frame.
        NeedUpdate = true;
    }

    /// <summary>
    /// Cancels a close that is still pending, so OnFrameCallback cannot fire after the panel is
    /// destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_TimeId != 0)
        {
            Timer.KillInvoke(m_TimeId);
            m_TimeId = 0;
        }
    }

    /// <summary>
    /// The timer id is cleared first so that OnDestroy does not kill it twice. The panel closes
    /// only if an outside click is still recorded, and the flag is reset before Close.
    /// </summary>
    void OnFrameCallback()
    {
        Timer.KillInvoke(m_TimeId);
        m_TimeId = 0;
        if (m_IsHide == true)
        {
            m_IsHide = false;
            this.Close();
        }
    }

    protected override void Update()
    {
        base.Update();
        // Three conditions must hold: the left button went down this frame, no close is already
        // pending, and the pointer lies outside the main rect as seen by the UI camera. Clicks on
        // the action buttons fall inside the rect and leave the panel open.
        if (Input.GetMouseButtonDown(0) && !m_IsHide && !RectTransformUtility.RectangleContainsScreenPoint(m_Obj_Main.GetComponent<RectTransform>(), Input.mousePosition, UIManager.UICamera))
        {
            m_IsHide = true;
            // Any earlier timer is killed before a new one is registered, so at most one delayed
            // close exists. Closing waits eight frames instead of happening at once.
            if (m_TimeId != 0)
            {
                Timer.KillInvoke(m_TimeId);
            }
            m_TimeId = Timer.AddFrameInvoke(8, OnFrameCallback);
        }
    }
}
