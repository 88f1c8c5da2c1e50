using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of the click reactions put on buttons: a click on an interactable (or plain) target runs
/// OnClick, a click on a non-interactable Selectable runs OnNonInteractableClick.
/// </summary>
public abstract class OnClickBehaviour : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Selectable selectable = GetComponent<Selectable>();
		if (selectable == null || selectable.IsInteractable())
		{
			OnClick();
		}
		else
		{
			OnNonInteractableClick();
		}
	}

	protected abstract void OnClick();

	protected abstract void OnNonInteractableClick();
}
