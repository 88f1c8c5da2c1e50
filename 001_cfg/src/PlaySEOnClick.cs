/// <summary>
/// Plays the configured sound on click, or a separate one when clicked while not interactable,
/// passing the enum value to AudioUtil as an integer id.
/// </summary>
public class PlaySEOnClick : OnClickBehaviour
{
	public SoundEffectType soundEffectType = SoundEffectType.ButtonOnClick;

	public SoundEffectType nonInteractableSoundEffectType = SoundEffectType.ButtonOnClickFailed;

	protected override void OnClick()
	{
		Singleton<AudioUtil>.Instance.PlaySE((int)soundEffectType);
	}

	protected override void OnNonInteractableClick()
	{
		Singleton<AudioUtil>.Instance.PlaySE((int)nonInteractableSoundEffectType);
	}
}
