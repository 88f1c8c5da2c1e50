/*
 * A touch joystick whose drag direction drives player movement on the map. SetAlive moves the
 * widget to the press point, shows the direction arrow, sets MapManager's joystick flag, sleeps
 * the reporter and applies the first finger position. Each drag clamps the handle inside the
 * background and sends MapManager a point one unit from the player along the drag direction. Hide
 * re-centres the handle, stops the player's walk, parks the widget far off on z, and one frame
 * later clears the flag and wakes the reporter. InitGeneralObjects must run first because OnInit
 * caches the rect transforms and radius that these methods read.
 */
using UnityEngine;
using UnityEngine.UI;

public class Com_Joystick : IUIGeneral
{
    public const string RESPATH = "assets/res/prefabs/ui/panels/middlebtnspanel/com_joystick.prefab";
        
    
    /// <summary>
    /// Its transform is the joystick background, and ReferenceMap slots 0 and 1 supply the handle
    /// image and the direction arrow.
    /// </summary>
    public ReferenceCollector collector;
    //摇杆图片
    public Image m_Img_Move;
    //摇杆图片方向指针
    public RectTransform m_Tran_Direction;
    
    
    private RectTransform m_HandleBg;
    private RectTransform m_Handle;
    /// <summary>
    /// True between SetAlive and Hide, so a second Hide without a new press does nothing.
    /// </summary>
    private bool continueMove;
    /// <summary>
    /// Radius the handle may travel, e.g. a background 200 wide lets the handle move at most 100
    /// units from centre.
    /// </summary>
    private float halfBgW;
    private void OnInit()
    {
        m_HandleBg = collector.transform.rectTransform();
        m_Handle = m_Img_Move.transform.rectTransform();
        halfBgW = m_HandleBg.sizeDelta.x * 0.5f;
    }
    private void OnClear()
    {
        // Cancels a pending onFinalHide so it cannot fire after the widget is cleared.
        if (delayHandle != 0)
        {
            Timer.KillInvoke(delayHandle);
            delayHandle = 0;
        }
        m_HandleBg = null;
        m_Handle = null;
        continueMove = false;
    }
    
    // 代码生成开始
    public string GetResPath()
    {
        return RESPATH;
    }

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

        var go = collector.ReferenceMap;
        // Slot order must match the collector on the prefab.
        m_Img_Move = go[0] as Image;
        m_Tran_Direction = go[1] as RectTransform;

        OnInit();
    }

    public void ClearGeneralObjects()
    {
        OnClear();
        collector = null;
        m_Img_Move = null;
        m_Tran_Direction = null;
    }
    // 代码生成结束
    /// <summary>
    /// 摇杆拖动事件反馈，摇杆跟随手指位置显示
    /// </summary>
    public void OnDrag(Vector2 mousePos)
    {
        updateMousePos(mousePos);
    }

    /// <summary>
    /// 更新摇杆指向的坐标
    /// </summary>
    void updateMousePos(Vector2 mousePos)
    {
        Vector2 point;
        // 更新摇杆位置
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleBg, mousePos, CameraManager.UICamera, out point);
        Vector2 dir = point.normalized;
        // Clamps distance but keeps direction: point (300,0) with halfBgW 100 puts the handle at
        // (100,0), while (30,40) has magnitude 50 and stays as it is.
        m_Handle.anchoredPosition = dir * Mathf.Min(point.magnitude, halfBgW);
        m_Tran_Direction.up = dir;
        // The target is the player's 2D position plus a unit vector, so MapManager gets a point
        // one unit ahead whatever the drag length.
        MonoSingleton<MapManager>.instance.JoyStickUpdateMouse(Manager<PlayerManager>.Instance.playerEntity.position2D + dir);
    }
    /// <summary>
    /// 监听摇杆拖动开始反馈
    /// </summary>
    public void SetAlive(Vector2 startPos, Vector2 endPos)
    {
        Vector2 origin;
        // Converts the press into the parent's space so the widget is centred where the finger
        // went down.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(collector.transform.parent.rectTransform(), startPos, CameraManager.UICamera, out origin);
        collector.transform.localPosition = origin;
        m_Tran_Direction.gameObject.SetActive(true);
        continueMove = true;
        // A press that comes within a frame of Hide cancels the queued onFinalHide, which would
        // otherwise clear the moving flag during the new drag.
        if (delayHandle != 0)
        {
            Timer.KillInvoke(delayHandle);
            delayHandle = 0;
        }
        // 关掉寻路标记
        MonoSingleton<MapManager>.instance.isJoystickMoving = true;
        MonoSingleton<MapManager>.instance.clickFlagGameObject.SetActive(false);
        GameManager.SetReporterSleep(true);
        // Applies the current finger at once so movement starts on the first frame.
        updateMousePos(endPos);
    }
    
    /// <summary>
    /// 监听摇杆拖动结束反馈
    /// </summary>
    public void Hide()
    {
        if (continueMove)
        {
            m_Handle.anchoredPosition = Vector2.zero;
            m_Tran_Direction.gameObject.SetActive(false);
            continueMove = false;
            Manager<PlayerManager>.Instance.playerEntity?.walkSys.StopMove(false, EWalkError.CustomCancel);
            // Hidden by moving it far away on z rather than deactivating it.
            collector.transform.localPosition = new Vector3(0, 0, -999999);
            // The flag and reporter are reset one frame later, and the handle is kept so SetAlive
            // or OnClear can cancel it.
            delayHandle = Timer.AddFrameInvoke(1, onFinalHide);
        }
    }
    private int delayHandle;
    void onFinalHide()
    {
        delayHandle = 0;
        MonoSingleton<MapManager>.instance.isJoystickMoving = false;
        GameManager.SetReporterSleep(false);
    }
}
