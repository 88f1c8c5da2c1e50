/*
 * Turns raw touches into press, drag and release callbacks for one finger at a time, polled every
 * frame through the EventCenter update beat. The beat is registered in OnInit and removed in
 * OnDestroy. A press starts only from the first touch in its Began phase, and that finger's id is
 * then followed until it ends or is cancelled.
 */
using System;
using UnityEngine;
using Hotfix.Core;

public class InputManager : Manager<InputManager>
{
    private MEventHandle m_handle;

    private bool m_ClickDown = false;

    private Vector2 m_DownPosition;

    private bool m_Draging = false;

    private float m_DownTime;

    public Action<Vector2> OnClickDown;
    public Action<Vector2> OnClickUp;
    public Action<Vector2, Vector2> OnDrage;
    public Action OnClick;
    private readonly int dragedistance = 1600;

    protected override void OnInit()
    {
        base.OnInit();

        // The handle is kept so OnDestroy can unregister this same callback.
        m_handle = SingletonExt<EventCenter>.Instance.UpdateBeat.Add(update);
    }

    protected override void OnDisConnect()
    {
    }

    protected override void OnDestroy()
    {
        SingletonExt<EventCenter>.Instance.UpdateBeat.Remove(m_handle);

        this.m_ClickDown = false;
        this.m_FirstDownFingerId = -1;
        this.m_Draging = false;
        this.OnClickDown = null;
        this.OnClickUp = null;
        this.OnDrage = null;
        this.OnClick = null;
    }

    /// <summary>
    /// A value of -1 means no finger is being tracked.
    /// </summary>
    private int m_FirstDownFingerId = -1;

    private void update()
    {
        if (Input.touchCount > 0)
        {
            if (!m_ClickDown)
            {
                // Only touch index 0 can start a press, and only in its Began phase.
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    this.m_ClickDown = true;
                    this.m_DownPosition = touch.position;
                    this.m_FirstDownFingerId = touch.fingerId;
                    if (this.OnClickDown != null)
                        this.OnClickDown(this.m_DownPosition);
                }
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == m_FirstDownFingerId)
                    {
                        // Once dragging, OnDrage fires every frame with the original down
                        // position, whatever the touch phase.
                        if (this.m_Draging)
                        {
                            if (this.OnDrage != null)
                                this.OnDrage(this.m_DownPosition, touch.position);
                        }
                        else if (touch.phase == TouchPhase.Moved)
                        {
                            // Comparing squared distances avoids a square root. 1600 means 40
                            // pixels, so a move of 30 in x and 30 in y (1800) starts a drag.
                            if ((touch.position - this.m_DownPosition).sqrMagnitude >= dragedistance)
                            {
                                this.m_Draging = true;
                                if (this.OnDrage != null)
                                    this.OnDrage(this.m_DownPosition, touch.position);
                            }
                        }

                        // Release also ends a drag and resets tracking, so the next Began touch
                        // can start a new press.
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            if (this.OnClickUp != null)
                                this.OnClickUp(touch.position);

                            this.m_FirstDownFingerId = -1;
                            this.m_Draging = false;

                            this.m_ClickDown = false;
                        }

                        // Stops after the tracked finger; if that finger is not found this frame,
                        // the press simply stays open.
                        break;
                    }
                }
            }
        }
    }
}
