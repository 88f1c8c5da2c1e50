using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A screen transition of ScreenTransitionPanel: its own cover object (container) under the panel,
/// shown by In and hidden again by Out, with the panel's background (ScreenTransiton SHOW at the start
/// of In, HIDE at the end of Out). Nothing is drawn here, so a transition takes one frame.
/// </summary>
public abstract class TransitionEffectBase
{
    public RectTransform container;

    public void Init(RectTransform parent)
    {
        var go = new GameObject(GetType().Name, typeof(RectTransform));
        container = go.GetComponent<RectTransform>();
        container.SetParent(parent, false);
        go.SetActive(false);
    }

    public IEnumerator DoTransition(TransitionDirection direction, UnityAction begin, UnityAction complete)
    {
        begin?.Invoke();
        if (direction == TransitionDirection.In)
        {
            EventCenter.Instance.ScreenTransiton.Dispatch(SCREEN_TYPE.SHOW);
        }
        container.gameObject.SetActive(true);
        yield return null;
        container.gameObject.SetActive(direction == TransitionDirection.In);
        if (direction == TransitionDirection.Out)
        {
            EventCenter.Instance.ScreenTransiton.Dispatch(SCREEN_TYPE.HIDE);
        }
        complete?.Invoke();
    }
}
