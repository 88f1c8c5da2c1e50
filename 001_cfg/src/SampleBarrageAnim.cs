/*
 * Moves one barrage item along a horizontal lane inside its parent, reusing one tween. Initialized
 * must run first to cache the RectTransform, the layout group and the parent's size. InitBarrage
 * styles the item and stores a lane-release callback. StartMove puts the item at the parent's
 * right edge at height Y and, after a random delay, tweens it past the left edge. Once the item's
 * trailing edge clears the right edge, CheckRoad passes the lane index to that callback, so the
 * caller can reuse the lane; completion deactivates the object.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SampleBarrageAnim : MonoBehaviour
{
    public Image bgImage;
    public Text contentText;


    private Tweener m_Tweener;

    private RectTransform m_Rect;
    private HorizontalLayoutGroup m_LayoutGroup;
    private Vector2 m_ContainerSize;
    private Action<int> m_UnLockAction;
    private int m_RoadIndex;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
        if (m_Tweener != null)
        {
            // Kills only this item's tween.
            m_Tweener.Kill();
            m_Tweener = null;
        }

        m_UnLockAction = null;
    }

    public void Initialized()
    {
        m_Rect = transform as RectTransform;
        m_LayoutGroup = transform.GetComponent<HorizontalLayoutGroup>();

        // The parent must be a RectTransform, and its size is read once, so later resizes are not
        // seen.
        m_ContainerSize = (transform.parent as RectTransform).rect.size;
    }

    public void InitBarrage(BarrageAsset barrageAsset, int barrageID, System.Action<int> action)
    {
        // Out-of-range IDs return before the callback is stored; contentColors and padding must be
        // at least as long as bgSprites.
        if (barrageID < 0 || barrageID >= barrageAsset.bgSprites.Length)
            return;

        m_UnLockAction = action;

        bgImage.sprite = barrageAsset.bgSprites[barrageID];
        if (barrageID == 0)
        {
            bgImage.color = barrageAsset.nomalBgColors[UnityEngine.Random.Range(0, barrageAsset.nomalBgColors.Length)];
        }
        else
        {
            bgImage.color = Color.white;
        }
        contentText.color = barrageAsset.contentColors[barrageID];

        Vector4 v4 = barrageAsset.padding[barrageID];
        m_LayoutGroup.padding.left = (int)v4.x;
        m_LayoutGroup.padding.right = (int)v4.y;
        m_LayoutGroup.padding.top = (int)v4.z;
        m_LayoutGroup.padding.bottom = (int)v4.w;
    }
    
    /// <summary>
    /// 开始移动
    /// </summary>
    public void StartMove(int Y, int roadId)
    {
        m_RoadIndex = roadId;
        // The tween's end position is recomputed on each start, so a change in width moves the end
        // point.
        Vector2 position = new Vector2(m_ContainerSize.x / 2f, Y);
        m_Rect.anchoredPosition = position;

        float delay = UnityEngine.Random.Range(0.2f, 1f);
        if (m_Tweener != null)
        {
            // OnUpdate is attached again because CheckRoad clears it after firing; ChangeEndValue
            // with true takes the start from the position just set, and Restart replays from
            // there.
            m_Tweener.OnUpdate(CheckRoad).SetDelay(delay);
            m_Tweener.ChangeEndValue(new Vector2(-m_ContainerSize.x * 0.5f - m_Rect.rect.width, 0f), true);
            m_Tweener.Restart();
        }
        else
        {
            // Example: parent width 1000 and item width 200 start at x 500 and end at -700.
            float endPos = -m_ContainerSize.x * 0.5f - m_Rect.rect.width;
            m_Tweener = m_Rect
                .DOAnchorPosX(endPos, 4f)
                .SetDelay(delay)
                .SetAutoKill(false)
                .SetEase(Ease.Linear)
                .SetUpdate(true)
                .SetId("BarrageMove")
                .OnUpdate(CheckRoad)
                .OnComplete(() =>
                {
                    // The tween is not killed here, since SetAutoKill(false) keeps it for reuse by
                    // StartMove; OnDestroy kills it.
                    this.gameObject.SetActive(false);
                });
        }
    }

    private void CheckRoad()
    {
        // With parent width 1000 and item width 200, the lane is released once x drops below 300,
        // that is, when the item's right side passes the parent's right edge.
        if (m_Rect.anchoredPosition.x + m_Rect.rect.width < m_ContainerSize.x * 0.5f)
        {
            m_UnLockAction?.Invoke(m_RoadIndex);
            // Clearing onUpdate makes the release fire once per run.
            m_Tweener.onUpdate = null;
        }
    }
}
