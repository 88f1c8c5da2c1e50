/*
 * Adds zoom to a ScrollRect by setting a uniform localScale on its content. A two-finger pinch is
 * read in the drag callbacks and the mouse wheel in LateUpdate. Both feed CurrentStep into
 * ScaleContent, which clamps it to ScaleMin..ScaleMax, moves the content pivot under the zoom
 * point and reports the scale to ScaleAction. With two or more touches down, base drag handling is
 * skipped so a pinch does not also pan.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScaleScrollView : ScrollRect
{
    public float ScaleMax; // 最大缩放比例
    public float ScaleMin; // 最小缩放比例
    public Action<float> ScaleAction;

    private RectTransform thisRect;
    private float CurrentStep;

    /// <summary>
    /// Finger distance at the previous pinch sample. A value of 0 means no pinch is under way, and
    /// OnEndDrag resets it.
    /// </summary>
    private float LastDistance = 0;

    protected override void Awake()
    {
        base.Awake();
        thisRect = GetComponent<RectTransform>();
        CurrentStep = content.localScale.x;
    }

    public void Refresh()
    {
        if (ScaleAction != null)
            ScaleAction(CurrentStep);
    }



    public override void OnDrag(PointerEventData eventData)
    {
        ScaleContent();
        if (Input.touchCount <= 1)
        {
            base.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        LastDistance = 0;
        if (Input.touchCount <= 1)
        {
            base.OnEndDrag(eventData);
        }
    }


    public override void OnBeginDrag(PointerEventData eventData)
    {
        ScaleContent();
        if (Input.touchCount <= 1)
        {
            base.OnBeginDrag(eventData);
        }
    }

    // 放大缩小
    public void ScaleContent()
    {
        if (Input.touchCount == 2) // 两个触摸点
        {
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);
            Vector2 center = (newTouch2.position + newTouch1.position) / 2;
            float currentDistance = (newTouch1.position - newTouch2.position).magnitude;
            // The first sample only records a distance. Later, fingers moving from 300 to 400 px
            // apart give num -100, which becomes -0.5 after dividing by 200, so the scale grows by
            // 0.5.
            if (LastDistance == 0)
            {
                LastDistance = currentDistance;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                     Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                float num = LastDistance - currentDistance;
                LastDistance = currentDistance;
                CurrentStep -= (float)Math.Round(num / 200, 2);
            }

            ScaleContent(CurrentStep, center);
        }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            CurrentStep += Input.GetAxis("Mouse ScrollWheel");
            ScaleContent(CurrentStep, Input.mousePosition);
        }
    }

    public void TranslateToPivot(Vector2 pos)
    {
        pos = CameraManager.UICamera.ScreenToWorldPoint(pos);
        pos = thisRect.InverseTransformPoint(pos);
        // Moves the origin to the rect's bottom-left, then divides by size. In an 800x600 rect
        // with pivot (0.5, 0.5), local (200, -150) becomes (600, 150) and then (0.75, 0.25).
        pos = pos + thisRect.pivot * thisRect.rect.size;
        pos = pos /thisRect.rect.size;
        pos = new Vector2(Mathf.Clamp01(pos.x), Mathf.Clamp01(pos.y));
        content.SetPivot(pos);
    }


    /// <summary>
    /// 缩放算法
    /// </summary>
    /// <param name="center">放大的位置</param>
    public void ScaleContent(float scaleNum, Vector2 center, bool resetPivot = true )
    {
        // Storing the clamped value keeps later pinch and wheel steps from starting outside the
        // range.
        CurrentStep = Mathf.Clamp(scaleNum, ScaleMin, ScaleMax);
        if (resetPivot)
        {
            TranslateToPivot(center);
        }
        content.localScale = new Vector3(CurrentStep,CurrentStep, content.localScale.z);
        if (ScaleAction != null)
            ScaleAction(CurrentStep);
    }
}
