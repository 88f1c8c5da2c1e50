/*
 * Plays one sound when the object starts and another when it is destroyed; an enum value of 0
 * disables either sound.
 */
using UnityEngine;

public class PlaySEOnShowHide : MonoBehaviour
{
	public SoundEffectType showSoundEffectType = SoundEffectType.PanelOnShow;

	public SoundEffectType hideSoundEffectType = SoundEffectType.PanelOnHide;

	private void Start()
	{
		if (showSoundEffectType != 0)
		{
			Singleton<AudioUtil>.Instance.PlaySE((int)showSoundEffectType);
		}
	}

	private void OnDestroy()
	{
		// Skipped during game cleanup or before AudioManager is initialized.
		if (hideSoundEffectType != 0 && !GameManagerHotfix.IsCleaning && AudioManager.InitFlag)
		{
			Singleton<AudioUtil>.Instance.PlaySE((int)hideSoundEffectType);
		}
	}
}
