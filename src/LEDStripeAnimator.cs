/*
 * Pulses and drifts three LED stripe images in endless yoyo loops, but only after StartAnimation
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LEDStripeAnimator : MonoBehaviour
{
	[SerializeField]
	private RawImage ledS;

	[SerializeField]
	private RawImage ledM;

	[SerializeField]
	private RawImage ledL;


	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update ()
	{}

	public void StartAnimation ()
	{
		// Each stripe fades to 16% alpha and back, and the different durations of .5, .7 and 1 s
		// keep the three pulses out of step.
		ledS.DOFade(.16f, .5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		ledM.DOFade(.16f, .7f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		ledL.DOFade(.16f, 1.0f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		// Blendable moves add to the current local position instead of replacing it; each stripe
		// rises by its own distance and comes back, with a different period from the others.
		ledS.transform.DOBlendableLocalMoveBy(new Vector3(0, 600), 1.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		ledM.transform.DOBlendableLocalMoveBy(new Vector3(0, 630), 2.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		ledL.transform.DOBlendableLocalMoveBy(new Vector3(0, 580), 3.0f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
	}
}
