/*
 * Shows one text message at a time on a fading overlay, with room for at most one waiting message.
 * InfoMessageManager is a static entry point that forwards messages to the overlay once its Start
 * has registered it; earlier messages are dropped. Each message fades in and stays up to its
 * duration. It then fades out, and either the waiting message starts or the overlay deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InfoMessageOverlay : MonoBehaviour {

	#region Vars
	[SerializeField] private Text textField;

	[SerializeField] private ES_Message.MessageStyle style;
	#endregion

	#region Private
	private CanvasGroup canvasGroup;
	
	private MessageVO queuedVO;

    private bool messageShown;
	private bool breakMessageShown;
    #endregion


    #region LoadingMode
    protected System.Collections.IEnumerator Start () 
	{
        // Waits for the Styles singleton, which ApplyStyle below needs.
        while(WonderSingleton<Styles>.I == null)
            yield return null;

        InfoMessageManager.I.overlay = this;

        canvasGroup = this.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        
        this.transform.SetAsLastSibling();
        this.gameObject.SetActive(false);

        Styles.ApplyStyle (textField, style);
	}
    #endregion

	public void ShowNewMessage(string text)
	{
		// The object must be active for StartCoroutine to run on it.
		this.gameObject.SetActive(true);

		MessageVO vo = new MessageVO();
		vo.text = text;

		if(messageShown)
		{
			// A newer message replaces any one already waiting and cuts the current display short.
			queuedVO = vo;
		}
		else
		{
			StartCoroutine(ShowMessageCo(vo));
		}
	}

	private IEnumerator ShowMessageCo(MessageVO vo)
	{
		this.transform.SetAsLastSibling();

		messageShown = true;
		breakMessageShown = false;
		textField.text = vo.text;

		canvasGroup.DOFade(1, 0.5f);	

        yield return new WaitForSeconds (0.5f);

		// Display Timer
		float elapsed = 0;
		// Ends early when a message is queued or Close is clicked; the default duration is 4 s.
		while (elapsed < vo.duration && queuedVO == null && !breakMessageShown)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		breakMessageShown = false;

		canvasGroup.DOFade(0, 0.5f);

		yield return new WaitForSeconds(0.5f);

		textField.text = string.Empty;
		messageShown = false;

		if(queuedVO != null)
		{
			StartCoroutine(ShowMessageCo(queuedVO));
			// Clearing the queue after the start works because the new coroutine waits 0.5 s
			// before it checks queuedVO.
			queuedVO = null;
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	#region VO
	private class MessageVO
	{
		public string text;
		public float duration = 4f;
	}
	#endregion

	public void Click_Close()
	{
		// Drops the waiting message so the overlay closes after the fade-out instead of showing
		// it.
		queuedVO = null;
		breakMessageShown = true;
	}

}

public class InfoMessageManager
{
	public static readonly InfoMessageManager I = new InfoMessageManager();

    public InfoMessageOverlay overlay;


	public void ShowNewMessage(string text)
	{
		if(this.overlay != null)
        {
            this.overlay.ShowNewMessage(text);
        }
	}
	
}
