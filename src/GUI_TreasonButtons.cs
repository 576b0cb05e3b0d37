/*
 * Yes/no treason button panel that starts hidden, fades in and out over 0.3 s and forwards clicks
 * to TreasonButtonManager.
 */
using UnityEngine;
using DG.Tweening;

public class GUI_TreasonButtons : MonoBehaviour
{
	CanvasGroup cg;

	private void Awake()
	{
		cg = GetComponent<CanvasGroup>();
		gameObject.SetActive(false);
	}

	public void Show()
	{
		cg.DOKill(false);
		gameObject.SetActive(true);
		cg.DOFade(1, 0.3f).SetEase(Ease.OutQuad);
	}
	public void Hide()
	{
		cg.DOKill(false);
		// The panel deactivates only after the fade-out completes, and Show kills this tween
		// first.
		cg.DOFade(0, 0.3f).SetEase(Ease.OutQuad).OnComplete(()=> gameObject.SetActive(false));
	}

	public void Click_YES()
	{
		TreasonButtonManager.I.Click_YesTreason();
	}
	public void Click_NO()
	{
		TreasonButtonManager.I.Click_NoTreason();
	}
}
