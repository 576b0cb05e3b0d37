/*
 * Shows a system message panel. StartAnimation fades the CanvasGroup in, runs an endless dots
 * animation and, for a positive duration, fades out again through StopAnimation. The left and
 * right texts change through coroutines that delete the old text one character at a time and then
 * type the new one, with sound effects. Each coroutine handle is kept so that a new call stops the
 * previous run on the same text. Start must have run first, because it fetches the CanvasGroup and
 * clears both texts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using BriraTro;

public class GUI_SystemMessageAnimator : MonoBehaviour
{
	[SerializeField] private Text leftMessage;
	[SerializeField] private Text rightMessage;
	[SerializeField] private Text dots;

	private CanvasGroup cg;
	private Coroutine dotsRoutine, leftRoutine, rightRoutine;
	void Start()
	{
		cg = GetComponent<CanvasGroup>();
		leftMessage.text = string.Empty;
		rightMessage.text = string.Empty;
	}

	void Update()
	{
	
	}

	public void StartAnimation(float _duration = 4f, System.Action _callback = null)
	{
		// Completes any running fade first, so the new fade-in starts from that fade's final
		// alpha.
		cg.DOKill(true);

		if (dotsRoutine != null) StopCoroutine(dotsRoutine);
		dotsRoutine = StartCoroutine(AnimateDots(dots));

		Tweener fadeIn = cg.DOFade(1f, 0.6f).SetEase(Ease.InCirc).OnComplete(()=>{
			if(_callback != null) _callback();
		});


		Sequence story = DOTween.Sequence();
		story.Append(fadeIn);

		// A duration of 0 or less keeps the panel visible until StopAnimation is called.
		if (_duration > 0) {
			story.AppendInterval(_duration);
			story.AppendCallback(()=>{StopAnimation();});
		}


		story.Play();


	}

	public void StopAnimation()
	{
		cg.DOFade(0f, 0.6f).SetEase(Ease.InCirc).OnComplete(()=>{

			ChangeLeftText(string.Empty, true);
			if (dotsRoutine != null) StopCoroutine(dotsRoutine);
			StopCoroutine(RollInText(string.Empty, null));
			leftMessage.text = string.Empty;
			rightMessage.text = string.Empty;
		});
	}

	public void ChangeLeftText(string newText, bool animate = true)
	{
		if(!animate) {
			leftMessage.text = newText;
			return;
		}

		if (leftRoutine != null) StopCoroutine(leftRoutine);
		leftRoutine = StartCoroutine(RollInText(newText, leftMessage));
	}

	public void ChangeRightText(string newText)
	{
		if (rightRoutine != null) StopCoroutine(rightRoutine);
		rightRoutine = StartCoroutine(RollInText(newText, rightMessage));
	}

	/// <summary>
	/// Removes one character about every 0.0045 s until the field is empty, then types text over
	/// 0.4 s. With loop set, it restarts itself after 1.5 s as a new coroutine that no field
	/// tracks.
	/// </summary>
	IEnumerator RollInText(string text, Text tf, bool loop = false)
	{
			BriraTro.Sound_Manager.I.PlaySound(BriraTro.Beeps.fx_writing_02, false, false, string.Empty);

			string _curText = tf.text;

			if(_curText != null && _curText.Trim().Length > 0) {
				while (true)
				{
						if (tf.text.Length == 0) break;

						_curText = tf.text.Substring(0, tf.text.Length - 1);
						tf.DOText(_curText, 0.005f, false).OnComplete(() => {});

						yield return new WaitForSeconds(0.0045f);
				}
			}

			BriraTro.Sound_Manager.I.PlaySound(BriraTro.Beeps.fx_writing_01, false, false, string.Empty);

			tf.DOText(text, 0.4f).SetDelay(0).OnComplete(() => {});

		if (loop)
		{
			yield return new WaitForSeconds(1.5f);
			StartCoroutine(RollInText(text, tf, loop));
		}
		yield return null;
	}


		IEnumerator AnimateDots(Text tf)
		{
			string _curText = null;
					// Runs until stopped: it shrinks the text by one character each step, and when
					// the text is empty it fades in a fresh three dots over 0.5 s.
					while (true)
					{
							if (tf.text.Length == 0)
							{
									tf.DOFade(0f, 0.01f).OnComplete(()=>{
										tf.text = "...";
										tf.DOFade(1f, 0.5f);
									});
									yield return new WaitForSeconds(0.5f);
							}
							else
							{
									_curText = tf.text.Substring(0, tf.text.Length - 1);
									tf.DOText(_curText, 0.0075f, false).OnComplete(() => {});
							}

							yield return new WaitForSeconds(0.0065f);
					}
		}
}
