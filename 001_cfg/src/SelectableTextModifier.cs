/*
 * Gives a Text the feedback of a button: a tint on hover and press, plus an offset and optional
 * scale on press, all restored on release or re-enable. The originals are captured in Awake, and
 * changes are skipped while a Selectable on this object is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectableTextModifier : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	private Color m_OriginColor;

	[SerializeField]
	private Text m_Text;

	private Selectable m_Selectable;

	public bool useColor = true;

	public Color highlightedColor = Color.white;

	public Color pressedColor = Color.white;

	public bool useOffset = true;

	public Vector2 offset = new Vector2(0f, -2f);

	public bool useScale;

	public float scale = 0.9f;

	private Vector2 m_OriginAnchoredPos;

	private Vector3 m_OriginScale;

	private void Awake()
	{
		if (m_Text == null)
		{
			m_Text = GetComponentInChildren<Text>();
		}
		m_OriginColor = ((!(m_Text == null)) ? m_Text.color : Color.white);
		m_Selectable = GetComponent<Selectable>();
		m_OriginAnchoredPos = m_Text.rectTransform.anchoredPosition;
		m_OriginScale = m_Text.rectTransform.localScale;
	}

	private void OnEnable()
	{
		if (useColor)
		{
			m_Text.color = m_OriginColor;
		}
		// Reset on enable, so a press cut short by disabling doesn't leave the text shifted or
		// scaled.
		m_Text.rectTransform.anchoredPosition = m_OriginAnchoredPos;
		m_Text.rectTransform.localScale = m_OriginScale;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (IsInteractable())
		{
			if (useColor)
			{
				// Tints multiply the original color; for example, (1,0.5,0.5) times pressed
				// (0.5,0.5,0.5) gives (0.5,0.25,0.25).
				m_Text.color = m_OriginColor * pressedColor;
			}
			if (useOffset)
			{
				// Added rather than set, so it depends on OnPointerUp restoring the saved
				// position.
				m_Text.rectTransform.anchoredPosition += offset;
			}
			if (useScale)
			{
				m_Text.rectTransform.localScale = Vector3.one * scale;
			}
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (IsInteractable() && useColor)
		{
			m_Text.color = m_OriginColor * highlightedColor;
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (IsInteractable() && useColor)
		{
			m_Text.color = m_OriginColor;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (IsInteractable())
		{
			// The highlight returns only if the pointer is still over the text or this object.
			if ((eventData.pointerCurrentRaycast.gameObject == m_Text.gameObject || eventData.pointerCurrentRaycast.gameObject == base.gameObject) && useColor)
			{
				m_Text.color = m_OriginColor * highlightedColor;
			}
			if (useOffset)
			{
				m_Text.rectTransform.anchoredPosition = m_OriginAnchoredPos;
			}
			if (useScale)
			{
				m_Text.rectTransform.localScale = m_OriginScale;
			}
		}
	}

	private bool IsInteractable()
	{
		// Without a Selectable, the text always reacts.
		return m_Selectable == null || m_Selectable.interactable;
	}
}
