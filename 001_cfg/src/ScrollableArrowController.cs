/*
 * Shows and hides scroll hint arrows for the ScrollRect on this object. Start decides which axes
 * are active, hides their arrows and sets them pulsing. Update watches the content size to decide
 * whether the content overflows the viewport. Scroll events then show an arrow only toward a side
 * that still has content.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableArrowController : MonoBehaviour
{
	public bool useTween = true;

	private ScrollRect scrollRect;

	public Transform upArrow;

	public Transform downArrow;

	public Transform rightArrow;

	public Transform leftArrow;

	private Vector3 upArrowStartScale;

	private Vector3 downArrowStartScale;

	private Vector3 leftArrowStartScale;

	private Vector3 rightArrowStartScale;

	private bool m_HorizontalEnabled;

	private bool m_VerticalEnabled;

	private bool m_NeedShowVerticalArrow;

	private bool m_NeedShowHorizontalArrow;

	private float previousContentSizeX;

	private float previousContentSizeY;

	private void Start()
	{
		scrollRect = GetComponent<ScrollRect>();
		m_HorizontalEnabled = scrollRect.horizontal;
		m_VerticalEnabled = scrollRect.vertical;
		// An axis missing either arrow is turned off entirely, so later code can use both arrows
		// of an enabled axis without null checks.
		if (rightArrow == null || leftArrow == null)
		{
			m_HorizontalEnabled = false;
		}
		else
		{
			leftArrowStartScale = leftArrow.localScale;
			rightArrowStartScale = rightArrow.localScale;
		}
		if (upArrow == null || downArrow == null)
		{
			m_VerticalEnabled = false;
		}
		else
		{
			upArrowStartScale = upArrow.localScale;
			downArrowStartScale = downArrow.localScale;
		}
		if (m_HorizontalEnabled)
		{
			leftArrow.gameObject.SetActive(value: false);
			rightArrow.gameObject.SetActive(value: false);
			if (useTween)
			{
				// Yoyo with -1 loops pulses the arrow between its scale and 0.7 every 0.5 seconds
				// until DOKill in OnDestroy.
				leftArrow.DOScale(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo);
				rightArrow.DOScale(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo);
			}
		}
		if (m_VerticalEnabled)
		{
			upArrow.gameObject.SetActive(value: false);
			downArrow.gameObject.SetActive(value: false);
			if (useTween)
			{
				upArrow.DOScale(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo);
				downArrow.DOScale(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo);
			}
		}
		m_NeedShowHorizontalArrow = false;
		m_NeedShowVerticalArrow = false;
		scrollRect.onValueChanged.AddListener(OnScroll);
	}

	private void Update()
	{
		// previousContentSize fields start at 0, so the first frame with a nonzero content size
		// triggers the check.
		if (m_HorizontalEnabled && previousContentSizeX != scrollRect.content.sizeDelta.x)
		{
			previousContentSizeX = scrollRect.content.sizeDelta.x;
			CheckShouldShowOnContentChanged();
		}
		if (m_VerticalEnabled && previousContentSizeY != scrollRect.content.sizeDelta.y)
		{
			previousContentSizeY = scrollRect.content.sizeDelta.y;
			CheckShouldShowOnContentChanged();
		}
	}

	private void OnDestroy()
	{
		leftArrow?.DOKill();
		rightArrow?.DOKill();
		upArrow?.DOKill();
		downArrow?.DOKill();
	}

	private void CheckShouldShowOnContentChanged()
	{
		if (m_HorizontalEnabled)
		{
			// Arrows show only when the content is wider than the viewport; for example, content
			// 800 wide in a 600-wide viewport shows them.
			m_NeedShowHorizontalArrow = scrollRect.content.sizeDelta.x > scrollRect.viewport.rect.width;
			RefreshHorizontalArrow(scrollRect.horizontalNormalizedPosition);
		}
		if (m_VerticalEnabled)
		{
			m_NeedShowVerticalArrow = scrollRect.content.sizeDelta.y > scrollRect.viewport.rect.height;
			RefreshVerticalArrow(scrollRect.verticalNormalizedPosition);
		}
	}

	private void OnScroll(Vector2 value)
	{
		if (m_HorizontalEnabled)
		{
			RefreshHorizontalArrow(scrollRect.horizontalNormalizedPosition);
		}
		if (m_VerticalEnabled)
		{
			RefreshVerticalArrow(scrollRect.verticalNormalizedPosition);
		}
	}

	private void RefreshVerticalArrow(float ver)
	{
		if (m_NeedShowVerticalArrow)
		{
			// Vertical normalized position is 1 at the top, so the up arrow hides within 2% of the
			// top and the down arrow within 2% of the bottom.
			upArrow.gameObject.SetActive(ver < 0.98f);
			downArrow.gameObject.SetActive(ver > 0.02f);
		}
		else
		{
			upArrow.gameObject.SetActive(value: false);
			downArrow.gameObject.SetActive(value: false);
		}
	}

	private void RefreshHorizontalArrow(float ver)
	{
		if (m_NeedShowHorizontalArrow)
		{
			// Horizontal position is 0 at the left edge, with the same 2% margins at each end.
			rightArrow.gameObject.SetActive(ver < 0.98f);
			leftArrow.gameObject.SetActive(ver > 0.02f);
		}
		else
		{
			rightArrow.gameObject.SetActive(value: false);
			leftArrow.gameObject.SetActive(value: false);
		}
	}
}
