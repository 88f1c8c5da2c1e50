/*
 * Lets any GameObject take click callbacks. Get returns the object's UIEventTrigger or adds one,
 * listeners combine into one delegate, and each pointer click calls them with the object.
 * Destroying the component drops them.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventTrigger : MonoBehaviour, IPointerClickHandler
{
    private Action<GameObject> clickCallBack;

    public static UIEventTrigger Get(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        UIEventTrigger trigger = obj.GetComponent<UIEventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<UIEventTrigger>();
        }
        return trigger;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        clickCallBack?.Invoke(gameObject);
    }

    public void AddClickListener(Action<GameObject> callBack)
    {
        // Adding the same delegate twice makes it run twice per click, and each remove takes out
        // one copy.
        clickCallBack += callBack;
    }

    public void RemoveClickListener(Action<GameObject> callBack)
    {
        clickCallBack -= callBack;
    }

    private void OnDestroy()
    {
        clickCallBack = null;
    }
}
