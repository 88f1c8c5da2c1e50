/*
 * Makes a Slider act as an animated on/off switch. Clicks flip isOn, which tweens the value to 0
 * or 1, plays a sound and raises onValueChanged.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class Switch : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	private Slider m_Slider;

	[SerializeField]
	private bool m_IsOn;

	public Toggle.ToggleEvent onValueChanged { get; } = new Toggle.ToggleEvent();

	public bool isOn
	{
		get
		{
			return m_IsOn;
		}
		set
		{
			if (m_IsOn != value)
			{
				m_IsOn = value;
				// Stops any running tween, so fast clicks don't leave two tweens fighting.
				m_Slider.DOKill();
				if (m_IsOn)
				{
					m_Slider.DOValue(1f, 0.25f);
					Singleton<AudioUtil>.Instance.PlaySE(207);
				}
				else
				{
					m_Slider.DOValue(0f, 0.25f);
					Singleton<AudioUtil>.Instance.PlaySE(208);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		isOn = !isOn;
	}

	private void Awake()
	{
		m_Slider = GetComponent<Slider>();
		m_Slider.transition = Selectable.Transition.None;
		m_Slider.interactable = false;
		m_Slider.minValue = 0f;
		m_Slider.maxValue = 1f;
		// The guard makes this a no-op, so the next line snaps the slider with no tween, sound or
		// event.
		isOn = m_IsOn;
		m_Slider.value = m_IsOn ? 1f : 0f;
	}
}
