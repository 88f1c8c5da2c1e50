/*
 * Turns a held pointer into repeated callbacks. Pointer down sets a pressed flag. Update then
 * fires onLongPressed on the first pressed frame, again once startTime has accumulated, and every
 * interval after that. Pointer up clears the flag and fires onReleased. A non-interactable
 * Selectable on the same object blocks new presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//长按组件
public class LongPressedButtonTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    //首次生效后的时间间隔
    public float interval = 0.08f;
    //首次执行的时间
    public float startTime = 0.5f;
    //是否首次执行
    private bool m_FirstInvoke = true;
    //计时器
    private float m_Timer;
    //是否按下
    private bool m_IsPressed;
    //组件
    private Selectable m_Selectable;

    //长按状态的回调
    public event System.Action onLongPressed;
    //长按结束的回调
    public event System.Action onReleased;

    private void Awake()
    {
        m_Selectable = GetComponent<Selectable>();
    }

    private void Update()
    {
        //长按的逻辑
        if (m_IsPressed)
        {
            if (m_FirstInvoke)
            {
                onLongPressed?.Invoke();
                m_FirstInvoke = false;
            }

            // Resetting the timer to startTime - interval makes later fires come interval apart:
            // with 0.5 and 0.08 it goes back to 0.42 and fires again about 0.08 s later.
            if (m_Timer < startTime)
            {
                m_Timer += Time.deltaTime;
            }
            else
            {
                onLongPressed?.Invoke();
                m_Timer = (startTime - interval);
            }
        }
        else
        {
            // Resetting here makes each new press start with an immediate fire and the full
            // startTime wait.
            m_Timer = 0;
            m_FirstInvoke = true;
        }
    } 

    //按下的回调
    public void OnPointerDown(PointerEventData eventData)
    {
        // While the Selectable is not interactable, presses are ignored, but a release at that
        // time still ends an active press.
        if (m_Selectable != null && !m_Selectable.interactable)
        {
            return;
        }

        m_IsPressed = true;
    }

    //松开的回调
    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_Selectable != null && !m_Selectable.interactable && !m_IsPressed)
        {
            return;
        }

        // onReleased fires on every accepted release, however short the press.
        m_IsPressed = false;
        onReleased?.Invoke();
    }
}
