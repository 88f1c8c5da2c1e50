/*
 * Turns a Scrollbar into a paged view. On pointer up it picks a page; Update then eases the
 * scrollbar toward that page's value with SmoothDamp, and the matching page toggle under barBtn is
 * turned on. Registered PointerClickListener items get their click only after the scroll has
 * settled. A mouse release that no item claims calls HideMe on every registered EventDeliver.
 * Listeners drop out of the lists through their OnRemove events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SmoothMoveImage : MonoBehaviour
{
    [SerializeField]
    Scrollbar m_Scrollbar;

    [SerializeField]
    GameObject barBtn;

    [SerializeField]
    int pageNum;

    float mTargetValue = 0f;
    bool mNeedMove = false;
    const float MOVE_SPEED = 1f;
    const float SMOOTH_TIME = 0.1f;
    /// <summary>
    /// Velocity carried between SmoothDamp calls. It is reset to 0 whenever a new target is set.
    /// </summary>
    float mMoveSpeed = 0f;

    float doubleClickTime = 0.0f;

    List<PointerClickListener> mItems;
    List<EventDeliver> mBacks;

    int doubleClickInstance = 0;

    void Awake()
    {
        mItems = new List<PointerClickListener>();
        mBacks = new List<EventDeliver>();
    }

    public void AddPointerClickListener(PointerClickListener listener)
    {
        listener.OnRemove += Listener_OnRemove;
        mItems.Add(listener);
    }

    void Listener_OnRemove(PointerClickListener listener)
    {
        listener.OnRemove -= Listener_OnRemove;
        mItems.Remove(listener);
    }

    public void AddEventDeliver(EventDeliver eventDeliver)
    {
        eventDeliver.OnRemove += EventDeliver_OnRemove;
        mBacks.Add(eventDeliver);
    }
    void EventDeliver_OnRemove(EventDeliver eventDeliver)
    {
        eventDeliver.OnRemove -= EventDeliver_OnRemove;
        mBacks.Remove(eventDeliver);
    }

    public void OnPointerDown()
    {
        // Stops the automatic movement so the user's drag controls the scrollbar.
        mNeedMove = false;
    }

    void refreshBtnOn(int index)
    {
        // Page toggles are found by 1-based index under either of two child naming patterns. A
        // toggle that is already on is left alone.
        var btnTran = barBtn.transform.Find(string.Format("toggleBag{0}", index));
        if (btnTran == null)
        {
            btnTran = barBtn.transform.Find(string.Format("UTog_Bag{0}", index));
        }
        if (btnTran != null)
        {
            Toggle btnToggle = btnTran.GetComponent<Toggle>();
            if (!btnToggle.isOn)
            {
                btnToggle.isOn = true;
            }
        }
    }

    public void OnPointerUp()
    {
        // Pages split the bar into pageNum buckets of width valuePer, and page i rests at
        // (i-1)*targetValuePer, so pageNum must be at least 2. With pageNum 4, a value of 0.6
        // falls in bucket 3 and the target becomes 2/3.
        float valuePer = 1 / (float)pageNum;
        float targetValuePer = 1 / (float)(pageNum - 1);
        float calcTargetValue = mTargetValue;
        for (int i = 1; i <= pageNum; i++)
        {
            if (m_Scrollbar.value <= valuePer * i)
            {
                mTargetValue = (i - 1) * targetValuePer;
                refreshBtnOn(i);
                break;
            }
        }

        // When the release stays in the current target's bucket, a move of more than a fifth of a
        // bucket still turns one page. With pageNum 4 and target 0, a value of 0.1 exceeds 0.05,
        // so the target becomes 1/3, page 2.
        if (calcTargetValue == mTargetValue)
        {
            if (m_Scrollbar.value - mTargetValue > 0)
            {
                if (m_Scrollbar.value - mTargetValue > valuePer * 0.2)
                {
                    mTargetValue += targetValuePer;
                    if (mTargetValue > 1)
                    {
                        mTargetValue = 1;
                        refreshBtnOn(pageNum);
                    }
                    else
                    {
                        // Recovers the page number from the target: 2/3 divided by 1/3 gives 2, so
                        // page 3.
                        refreshBtnOn((int)(mTargetValue/targetValuePer) + 1);
                    }
                }
            }
            else
            {
                if (mTargetValue - m_Scrollbar.value > valuePer * 0.2)
                {
                    mTargetValue -= targetValuePer;
                    if (mTargetValue < 0)
                    {
                        mTargetValue = 0;
                    }
                    refreshBtnOn((int)(mTargetValue / targetValuePer) + 1);
                }
            }
            
        }
        mNeedMove = true;

        mMoveSpeed = 0f;
    }

    /// <summary>
    /// page:1~N
    /// </summary>
    public void OnButtonClick(int value)
    {
        float targetValuePer = 1 / (float)(pageNum - 1);
        mTargetValue = (value - 1) * targetValuePer;
        mNeedMove = true;
        mMoveSpeed = 0f;
    }

    public void SetPageNum(int num)
    {
        pageNum = num;
    }

    void Update()
    {
        bool isClick = false;
        PointerClickListener backObject = null;
        // The first listener reporting Clicked on this mouse-up is taken. isClick is rebuilt each
        // frame, so the click is delivered only if the scroll settles on that same frame.
        if (Input.GetMouseButtonUp(0))
        {
            foreach (PointerClickListener listener in mItems)
            {
                if (listener.Clicked)
                {
                    isClick = true;
                    backObject = listener;
                    break;
                }
            }
        }

        if (mNeedMove)
        {
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < 0.01f)
            {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;

                if (isClick && !backObject.RaycastTarget)
                {
                    backObject.onClick(backObject.gameObject);

                    //双击
                    if (doubleClickInstance != backObject.GetInstanceID())
                    {
                        doubleClickInstance = backObject.GetInstanceID();
                        doubleClickTime = Time.time;
                    }
                    else
                    {
                        // A second click on the same item within 0.6 s of the recorded time fires
                        // onDoubleClick. A slower click restarts the timer.
                        if ((Time.time - doubleClickTime) < 0.6f)
                        {
                            backObject.onDoubleClick?.Invoke(backObject.gameObject);
                        }
                        else
                        {
                            doubleClickTime = Time.time;
                        }
                    }
                }
            }
            else
                m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
        }
        if (Input.GetMouseButtonUp(0) && !isClick)
        {
            foreach (EventDeliver listener in mBacks)
            {
                listener.HideMe();
            }
        }
    }
}
