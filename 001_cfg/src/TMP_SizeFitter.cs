/*
 * Sets a TMP text's height to its preferred height at the parent's width whenever the text or its
 * own rect changes, checked every frame. With a CanvasGroup present, it also hides the text when
 * it falls outside the grandparent viewport.
 */
using TMPro;
using UnityEngine;

public class TMP_SizeFitter : MonoBehaviour
{
	private TMP_Text m_Text;

	private RectTransform m_SelfRT;

	private RectTransform m_ParentRT;

	private RectTransform m_Viewport;

	private CanvasGroup m_CanvasGroup;

	private string m_LastText;

	private Vector2 m_LastSize;

	private void Awake()
	{
		m_Text = GetComponent<TMP_Text>();
		m_CanvasGroup = GetComponent<CanvasGroup>();
		m_SelfRT = base.transform as RectTransform;
	}

	private void Start()
	{
		// Needs a parent and a grandparent RectTransform; the grandparent is treated as the
		// viewport.
		m_ParentRT = base.transform.parent.transform as RectTransform;
		m_Viewport = m_ParentRT.parent as RectTransform;
		Refresh();
	}

	private void Update()
	{
		Refresh();
	}

	private void Refresh()
	{
		if (m_LastSize != m_SelfRT.rect.size || m_Text.text != m_LastText)
		{
			m_LastSize = m_SelfRT.rect.size;
			m_LastText = m_Text.text;
			float width = m_ParentRT.rect.width;
			float height = 0f;
			Vector2 preferredValues = m_Text.GetPreferredValues(width, height);
			m_SelfRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredValues.y);
		}
		if (m_CanvasGroup != null)
		{
			// Alpha becomes 0 when the top edge, shifted by the parent's anchored position, is
			// below zero, or when the bottom edge is at or beyond the viewport height.
			if (m_SelfRT.localPosition.y + m_ParentRT.anchoredPosition.y < 0f || m_SelfRT.localPosition.y - m_SelfRT.rect.height + m_ParentRT.anchoredPosition.y >= m_Viewport.rect.height)
			{
				m_CanvasGroup.alpha = 0f;
			}
			else
			{
				m_CanvasGroup.alpha = 1f;
			}
		}
	}
}
