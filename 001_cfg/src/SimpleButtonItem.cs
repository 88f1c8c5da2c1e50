/*
 * A Button that tracks presses itself. Pointer down records the time and Update fires the
 * long-press action once half a second has passed. Pointer up invokes the click callback only if
 * the press is still live and no drag occurred. SetData must be called first: its long press shows
 * BtnInfo, and the next release hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SimpleButtonItem: Button
{
    [SerializeField]
    public Text BtnLabel;
    [SerializeField]
    public Text BtnInfo;

    private float m_longPressTime = 0.5f;
    private bool m_isStartPress = false;
    private float m_curPointDownTime = 0;

    private Action m_onLongPress;
    private System.Action m_onClick;
    public override void OnPointerDown(PointerEventData eventData)
    {
        m_curPointDownTime = Time.time;
        m_isStartPress = true;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // The press is no longer live after a long press fired or the pointer left, so the release
        // hides the info instead of clicking.
        if(!m_isStartPress)
        {
            BtnInfo.gameObject.SetActive(false);
        }
        else
        {
            if (!eventData.dragging)
            {
                m_onClick?.Invoke();
            }
        }

        m_isStartPress = false;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        m_isStartPress = false;
    }

    void Update()
    {
        // The flag is cleared before the callback, so each press fires the long press at most
        // once.
        if (Time.time >= (m_curPointDownTime + m_longPressTime) && m_isStartPress && m_onLongPress != null)
        {
            m_isStartPress = false;
            m_onLongPress();
        }
    }

    /// <summary>
    /// 设置点击回调、按钮文字和长按时显示的说明
    /// </summary>
    public void SetData(Action fun1,string str,string info)
    {
        m_onLongPress = () => { BtnInfo.gameObject.SetActive(true); };
        this.m_onClick = fun1;
        BtnLabel.text = str;
        BtnInfo.text = info;
    }
}
