/*
 * Turns pointer events into click, down, up, long-press and held callbacks. OnPointerDown starts
 * the time counter that Update advances. Once it passes LongDuration, the press becomes a long
 * click: it fires onLongClick, suppresses onClick and starts onClickStay repeats every
 * pressDurationTime until OnPointerUp.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerOnlyClickListener : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public VoidDelegate onClickUp;

	public VoidDelegate onClickDown;

	public VoidDelegate onLongClick;

	public VoidDelegate onLongClose;

	public VoidDelegate onClickStay;

	public float time;

	public bool down;

	public bool longClick;

	private bool isPress;

	private float downTime;

	public float pressDurationTime = 0.1f;

	/// <summary>
	/// Shared by every instance; at 60 fps a press turns long after about 49 frames.
	/// </summary>
	public static float LongDuration = 0.8f;

	public void Update()
	{
		if (isPress)
		{
			downTime += Time.deltaTime;
			if (downTime > pressDurationTime)
			{
				// Reset rather than subtracted, so at most one onClickStay fires per frame.
				downTime = 0f;
				if (onClickStay != null)
				{
					onClickStay(base.gameObject);
				}
			}
		}
		if (down)
		{
			time += Time.deltaTime;
			if (time > LongDuration && !longClick)
			{
				longClick = true;
				down = false;
				if (onLongClick != null)
				{
					onLongClick(base.gameObject);
				}
				isPress = true;
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Skipped only while dragging with a touch count other than 1 or a non-left button.
		if ((Input.touchCount != 1 || eventData.button != 0) && eventData.dragging)
		{
			return;
		}
		if (!longClick)
		{
			if (onClick != null)
			{
				onClick(base.gameObject);
			}
			down = false;
			time = 0f;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if ((Input.touchCount != 1 || eventData.button != 0) && eventData.dragging)
		{
			return;
		}
		downTime = 0f;
		down = true;
		longClick = false;
		time = 0f;
		if (onClickDown != null)
		{
			onClickDown(base.gameObject);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		time = 0f;
		down = false;
		isPress = false;
		if (longClick && onLongClose != null)
		{
			onLongClose(base.gameObject);
		}
		if (onClickUp != null)
		{
			onClickUp(base.gameObject);
		}
	}
}
