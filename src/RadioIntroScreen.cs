/*
 * Drives the radio intro visuals with DOTween and exposes two entry points to
 * WelcomeScreenManager.I, which calls them with a bool. Start registers FadeLine and FadeSpot as
 * the manager's callbacks and puts every effect image into its hidden starting pose. Enabling the
 * spot fades this object's CanvasGroup in and starts a looping fade-and-shake on the spot.
 * Enabling the line flashes the three line images, and disabling it fades the whole CanvasGroup
 * out. A CanvasGroup must be on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BriraTro;

public class RadioIntroScreen : MonoBehaviour {
	[SerializeField]
	public Image effectImg1, effectSpot1, effectLine1, effectLine2, effectLine3;

	void Start() {
		// Plain assignment replaces any handler already on these delegates, so the manager must
		// not call them before this Start has run.
		WelcomeScreenManager.I.OnFadeRadioLineIntroScreen = FadeLine;
		WelcomeScreenManager.I.OnFadeRadioSpotIntroScreen = FadeSpot;
		// Zero-duration tweens set the start state: x and y scale 0 hides each line until
		// FlashLine grows it.
		effectLine1.transform.DOScale(new Vector3(0, 0, 1), 0);
		effectLine2.transform.DOScale(new Vector3(0, 0, 1), 0);
		effectLine3.transform.DOScale(new Vector3(0, 0, 1), 0);
		effectSpot1.DOFade(0, 0);
		effectImg1.DOFade(0, 0);
		// Rotation and move are relative (blendable), so the image ends 15 degrees turned and 100
		// units left of its scene pose.
		effectImg1.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 15), 0, RotateMode.LocalAxisAdd);
		effectImg1.transform.DOBlendableLocalMoveBy(new Vector3(-100, 0, 0), 0);
	}

	void StartRotating(Image _img) {
		Sequence mySequence = DOTween.Sequence();
		// Random.value for the delay is drawn once when the sequence is built, so each loop reuses
		// the same 0–4 s delay, while the callback draws a fresh 0–30 x shift on every pass.
		mySequence.Append(effectImg1.DOFade(1, 0.1f).OnComplete(() => {}).SetDelay(Random.value*4).OnComplete(() => {
			_img.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -5), 0, RotateMode.LocalAxisAdd);
			_img.transform.DOBlendableLocalMoveBy(new Vector3(Random.value*30, 0, 0), 0);
		}));
		mySequence.SetLoops(-1);		
		mySequence.Play();
	}

	void StartSpotAnimation(Image _img) {
		_img.DOFade(1, 0.4f).SetEase(Ease.InOutQuad);
		// The shake loops endlessly (-1) with Incremental mode, so it never stops by itself once
		// the spot is shown.
		_img.transform.DOShakePosition(0.2f, 10, 50, 90, false, true).SetLoops(-1, LoopType.Incremental);
	}	

	void StartLineAnimation1(Image _img) {
		_img.transform.DOScale(new Vector3(15, 1, 1), 1.5f).SetDelay(0).OnComplete(
			() => _img.transform.DOShakeScale(0.2f, 1, 10, 90).SetLoops(-1, LoopType.Incremental)).SetEase(Ease.Linear);
		_img.transform.DOShakePosition(0.2f, 10, 50, 90, true, true).SetLoops(-1, LoopType.Incremental);
	}
	void StartLineAnimation2(Image _img) {
		_img.transform.DOScale(new Vector3(15, 1, 1), 1.5f).SetDelay(0).OnComplete(
			() => _img.transform.DOShakeScale(0.2f, 1, 10, 90).SetLoops(-1, LoopType.Incremental)).SetEase(Ease.Linear);
		_img.transform.DOShakePosition(0.2f, 10, 50, 90, true, true).SetLoops(-1, LoopType.Incremental);
	}
	void StartLineAnimation3(Image _img) {
		_img.transform.DOScale(new Vector3(15, 1, 1), 1.5f).SetDelay(0).OnComplete(
			() => _img.transform.DOShakeScale(0.2f, 1, 10, 90).SetLoops(-1, LoopType.Incremental)).SetEase(Ease.Linear);
		_img.transform.DOShakePosition(0.2f, 10, 50, 90, true, true).SetLoops(-1, LoopType.Incremental);
	}

	void FlashLine(Image _img) {
		// Two phases: over 0.2 s the line becomes a thin strip (15, 0.2, 1), then from 0.25 s
		// DOBlendableScaleBy adds (1, 0.5, 1), ending near (16, 0.7, 2). After that, scale and
		// position shake forever.
		_img.transform.DOScale(new Vector3(15, 0.2f, 1), 0.2f).SetDelay(0).SetEase(Ease.InOutFlash).OnComplete(() => {});
		_img.transform.DOBlendableScaleBy(new Vector3(1, 0.5f, 1), 0.3f).SetEase(Ease.InOutFlash).SetDelay(0.25f).OnComplete(
			() => {
				_img.transform.DOShakeScale(0.2f, 1, 10, 90).SetLoops(-1, LoopType.Incremental);
				_img.transform.DOShakePosition(0.2f, 10, 50, 90, true, true).SetLoops(-1, LoopType.Incremental);
			});
	}

	void FadeSpot(bool enable) {
		if (enable) {
			// Disabling only fades the spot out over 0.1 s and leaves the group's alpha untouched.
			GetComponent<CanvasGroup>().DOFade(enable? 1 : 0, enable ? 0.2f : 0.05f).SetEase(Ease.InOutQuad);
			StartSpotAnimation(effectSpot1);
		} else {
			effectSpot1.DOFade(0, 0.1f);
		}
	}

	void FadeLine(bool enable) {
		if (!enable) {
			// The 0.05 s group fade hides the spot and all lines together; enabling leaves the
			// group alpha as FadeSpot set it.
			GetComponent<CanvasGroup>().DOFade(enable? 1 : 0, enable ? 0.2f : 0.05f).SetEase(Ease.InOutQuad);
		} else {
			FlashLine(effectLine1);
			FlashLine(effectLine2);
			FlashLine(effectLine3);
		}
	}

	void Update () {
	
	}
}
