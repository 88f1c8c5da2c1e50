using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's button: onClick plus a replaceable click listener, double click and long press, a
/// grey state, the label (Title) and a free int tag (SignInt).
/// </summary>
public class CustomButton : Button
{
    private const float DoubleClickTime = 0.3f;
    private const float LongPressDelay = 0.5f;

    public int SignInt;

    public Vector3 OriginScale = Vector3.one;

    private TextMeshProUGUI m_Title;
    private Action<CustomButton> m_ClickListener;
    private Action<CustomButton> m_DoubleClickListener;
    private Action<CustomButton> m_LongPressListener;
    private uint m_LongPressMaxTimes;
    private float m_LongPressInterval;
    private uint m_LongPressTimes;
    private float m_PressTime;
    private float m_LastLongPressTime;
    private float m_LastClickTime = -1f;
    private bool m_Gray;

    /// <summary>
    /// The button's label: the first text below it.
    /// </summary>
    public TextMeshProUGUI Title
    {
        get
        {
            if (m_Title == null)
            {
                m_Title = GetComponentInChildren<TextMeshProUGUI>(true);
            }
            return m_Title;
        }
    }

    /// <summary>
    /// Replaces the listener called with this button on each click.
    /// </summary>
    public void SetClickListener(Action<CustomButton> listener)
    {
        m_ClickListener = listener;
    }

    public void SetDoubleClickListener(Action<CustomButton> listener)
    {
        m_DoubleClickListener = listener;
    }

    /// <summary>
    /// While the button is held past half a second the listener repeats every interval, at most
    /// maxTimes times a press.
    /// </summary>
    public void SetLongPressListener(Action<CustomButton> listener, uint maxTimes = uint.MaxValue, float interval = 0.1f)
    {
        m_LongPressListener = listener;
        m_LongPressMaxTimes = maxTimes;
        m_LongPressInterval = interval;
    }

    /// <summary>
    /// Greys the button's images, or restores them; clicks still arrive.
    /// </summary>
    public void SetGray(bool gray = true)
    {
        m_Gray = gray;
        foreach (Image img in GetComponentsInChildren<Image>(true))
        {
            img.color = gray ? Color.gray : Color.white;
        }
    }

    public void SetNormal()
    {
        SetGray(false);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (!IsActive() || !IsInteractable())
        {
            return;
        }
        m_ClickListener?.Invoke(this);
        float now = Time.realtimeSinceStartup;
        if (m_DoubleClickListener != null && m_LastClickTime >= 0 && now - m_LastClickTime <= DoubleClickTime)
        {
            m_LastClickTime = -1f;
            m_DoubleClickListener(this);
            return;
        }
        m_LastClickTime = now;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        m_PressTime = Time.realtimeSinceStartup;
        m_LastLongPressTime = m_PressTime + LongPressDelay - m_LongPressInterval;
        m_LongPressTimes = 0;
    }

    private void Update()
    {
        if (m_LongPressListener == null || !isPointerDown || !IsInteractable())
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (now - m_PressTime >= LongPressDelay && now - m_LastLongPressTime >= m_LongPressInterval && m_LongPressTimes < m_LongPressMaxTimes)
        {
            m_LastLongPressTime = now;
            m_LongPressTimes++;
            m_LongPressListener(this);
        }
    }
}
