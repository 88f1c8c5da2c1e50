using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// On left press, invokes the button's click at once and shrinks it to 80% over 0.1 s. It grows
/// back to full size on release.
/// </summary>
[RequireComponent(typeof(Button))]
public class ShowAnimation : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	private Button btn;

	private bool isClick;

	private void Awake()
	{
		btn = GetComponent<Button>();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left)
		{
			// This runs on press, in place of the click the Button itself would raise on release.
			eventData.eligibleForClick = false;
			btn.onClick.Invoke();
			base.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f);
			isClick = true;
		}
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
	{
		if (isClick)
		{
			base.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
			isClick = false;
		}
	}
}
