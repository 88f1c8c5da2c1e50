/*
 * Forwards every pointer click on this object to clickAction, if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerClick : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	public Action<PointerEventData> clickAction;

	public void OnPointerClick(PointerEventData eventData)
	{
		clickAction?.Invoke(eventData);
	}
}
