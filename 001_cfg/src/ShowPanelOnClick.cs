/*
 * Click handler with a panelName setting; its OnClick and OnNonInteractableClick overrides have
 * empty bodies.
 */
using UnityEngine;

public class ShowPanelOnClick : OnClickBehaviour
{
	public string panelName;

	protected override void OnClick()
	{
	}

	protected override void OnNonInteractableClick()
	{
	}
}
