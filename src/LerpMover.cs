/*
 * Moves a UI element between its starting anchored position and that position mirrored across x =
 * 0, either directly from a drag fraction or with an eased DOTween.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
public class LerpMover : MonoBehaviour
{
	RectTransform rTr;

	Vector2 startPosition;
	Vector2 endPosition;

	DG.Tweening.Core.TweenerCore<Vector2, Vector2, DG.Tweening.Plugins.Options.VectorOptions> currentTween = null;

	void Awake()
	{
		rTr = GetComponent<RectTransform>();
		endPosition = startPosition = rTr.anchoredPosition;
		endPosition.x *= -1;
	}

	public void UpdateDrag(float alpha)
	{
		// Alpha 0 gives the mirrored end and 1 gives the start. For example, start x 200 and alpha
		// 0.25 give x -100.
		rTr.anchoredPosition = Vector2.Lerp(endPosition, startPosition, alpha);
	}

	public void MoveTo(bool onStartPos, float time)
	{
		// Killing the running tween keeps two tweens from writing the position at once.
		if (currentTween != null)
			currentTween.Kill();

		currentTween = DOTween.To(() => rTr.anchoredPosition, x => rTr.anchoredPosition = x, onStartPos ? startPosition : endPosition, time).SetEase(Ease.OutQuart);
	}
}
