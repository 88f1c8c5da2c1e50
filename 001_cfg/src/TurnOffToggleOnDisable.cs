/*
 * Forces the Toggle on this object off whenever this component is disabled, so it is off when
 * shown again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class TurnOffToggleOnDisable : MonoBehaviour
{
	private Toggle m_Toggle;

	private void Awake()
	{
		m_Toggle = GetComponent<Toggle>();
	}

	private void OnDisable()
	{
		m_Toggle.isOn = false;
	}
}
