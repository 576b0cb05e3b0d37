/*
 * Animates the bulb and hanna images with an endless pulse, shakes the object every six seconds,
 * and drives an info text. A click shows an info text, and while the treason buttons are visible
 * the text shows a question instead. Start registers ShowTreasonButtons and HideTreasonButtons as
 * TreasonButtonManager callbacks. OnDestroy kills the tweens it started.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class HannaAnimator : MonoBehaviour
{
	[SerializeField] Image bulb;
	[SerializeField] Image hanna;
	[SerializeField] GUI_TreasonButtons treasonButton;
	[SerializeField] GUI_SystemMessageAnimator infoText;

	Sequence pulseAnimation;
	Sequence movingAnimation;
	bool _showingTreasonButtons = false;

	void Start()
	{
		StartPulseAnimation();
		StartMovingAnimation();

		// Plain assignment replaces any callback registered earlier.
		TreasonButtonManager.I.OnShowTreasonButton = ShowTreasonButtons;
		TreasonButtonManager.I.OnHideTreasonButton = HideTreasonButtons;
	}

	private void OnDestroy()
	{
		transform.DOKill();
		if (pulseAnimation != null)
		{
			pulseAnimation.Kill();
		}
		pulseAnimation = null;

		if (movingAnimation != null)
		{
			movingAnimation.Kill();
		}
		movingAnimation = null;
	}

	Sequence CreateHannaAnimation()
	{
		Tweener fadeIn = hanna.DOFade(1.0f, 0.3f);
		Tweener fadeBack = hanna.DOFade(0.8f, 0.8f);


		Sequence sequence = DOTween.Sequence();
		sequence.Append(fadeIn).Append(fadeBack);

		return sequence;
	}

	void StartPulseAnimation()
	{
		// Zero-duration fades set the starting alphas, 0.6 and 0.8, before the loop begins.
		bulb.DOFade(0.6f, 0);
		hanna.DOFade(0.8f, 0);

		Tweener punch = bulb.transform.DOPunchScale(new Vector2(0.1f, 0.1f), 1, 1, 10.1f);
		// The fade back to 0.6 is a separate tween started on completion and is not part of the
		// sequence.
		Tweener bulbFade = bulb.DOFade(1.0f, 0.3f).OnComplete(() => bulb.DOFade(0.6f, 0.8f));

		pulseAnimation = DOTween.Sequence();

		Sequence hannaFade = CreateHannaAnimation();

		// Punch, bulb fade and hanna fade run together, then the loop pauses 0.8 s and repeats
		// forever.
		pulseAnimation.Append(punch).Join(bulbFade).Join(hannaFade).AppendInterval(0.8f).SetLoops(-1);

		pulseAnimation.Play();
	}

	void StartMovingAnimation()
	{
		movingAnimation = DOTween.Sequence();

		// The sequence holds only a 6 s interval. Each completed step starts a 6 s shake, so the
		// first shake comes after six seconds.
		movingAnimation.OnStepComplete(() =>
		{
			transform.DOShakePosition(6, 10, 0, 90, false);
		})
		.AppendInterval(6)
		.SetLoops(-1, LoopType.Incremental);
	}

	public void Click_Handler()
	{
		AppAnalytics.ClickedHannaInMilitaryChannel();

		// Analytics is recorded first, and the info text is suppressed while the treason question
		// is showing.
		if (_showingTreasonButtons) return;

		infoText.StartAnimation(4,
			() =>
			{
				string hannaText = GeneralTranslationHolder.I.GetText("Military_Channel_Hanna_Info").GetText();
				infoText.ChangeLeftText(hannaText);
				infoText.ChangeRightText(string.Empty);
			});
	}

	void ShowTreasonButtons()
	{
		_showingTreasonButtons = true;

		infoText.StartAnimation(-1,
			() =>
			{
				infoText.ChangeLeftText(string.Empty);
				string hannaQuestion = GeneralTranslationHolder.I.GetText("Military_Channel_Treason_Question").GetText();
				infoText.ChangeRightText(hannaQuestion);
			});

		treasonButton.Show();
	}

	void HideTreasonButtons()
	{
		_showingTreasonButtons = false;

		infoText.StopAnimation();
		treasonButton.Hide();
	}
}
