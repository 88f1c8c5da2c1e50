using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A scroll view that asks BeginDrag before a drag starts.
/// </summary>
public class CustomScrollRect : ScrollRect
{
    public Func<bool> BeginDrag;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (BeginDrag != null && !BeginDrag())
        {
            return;
        }
        base.OnBeginDrag(eventData);
    }
}
