/*
 * When enabled with autoPlayOnEnable set, snaps the transform to startVectorValue and tweens it
 * with DOTween to endVectorValue over durationTime using easeType. The tween is a scale or a local
 * move depending on animType; any other type does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimpleUIAnimation : MonoBehaviour
{
	public ESimpleUIAnimType animType;
	public Vector3 startVectorValue;
	public Vector3 endVectorValue;
	public float durationTime;
	public Ease easeType;
	public bool autoPlayOnEnable;

	private void OnEnable()
	{
		if(!autoPlayOnEnable)
			return;
		if (animType == ESimpleUIAnimType.Scale)
		{
			transform.localScale = startVectorValue;
			transform.DOScale (endVectorValue, durationTime).SetEase (easeType);
		}
		else if (animType == ESimpleUIAnimType.Move)
		{
			// The start and end values are both in local space.
			transform.localPosition = startVectorValue;
			transform.DOLocalMove (endVectorValue, durationTime).SetEase (easeType);
		}
	}
}
