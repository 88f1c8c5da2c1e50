using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The slide-to-unlock handle of the ScreenLocker: dragging it far enough to the right closes the
/// locker; a shorter drag lets it fall back to its start.
/// </summary>
public class ScreenLockerHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// Slide distance (in UI units) that unlocks.
	/// </summary>
	public float unlockDistance = 300f;

	private Vector3 m_StartPosition;
	private bool m_HasStart;
	private float m_Offset;

	/// <summary>
	/// Puts the handle back to its start position.
	/// </summary>
	public void ResetHandle()
	{
		if (!m_HasStart)
		{
			m_StartPosition = transform.localPosition;
			m_HasStart = true;
		}
		m_Offset = 0;
		transform.localPosition = m_StartPosition;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!m_HasStart)
		{
			ResetHandle();
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		m_Offset = Mathf.Clamp(m_Offset + eventData.delta.x, 0, unlockDistance);
		transform.localPosition = m_StartPosition + new Vector3(m_Offset, 0, 0);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (m_Offset >= unlockDistance)
		{
			UIManager.GetUIPanel<ScreenLocker>().Close();
		}
		ResetHandle();
	}
}
