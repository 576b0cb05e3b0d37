/*
 * Single shared instance that stores the yes and no callbacks for the treason buttons and raises
 * show and hide events for the view. A click hides the buttons first and then runs its stored
 * callback, which stays set for later clicks.
 */
using UnityEngine;
using UnityEngine.U2D;

public class TreasonButtonManager
{
	public static readonly TreasonButtonManager I = new TreasonButtonManager();

	System.Action callback;
	System.Action callbackNo;
	/// <summary>
	/// These start as empty delegates, so raising them needs no subscriber.
	/// </summary>
	public System.Action OnHideTreasonButton = delegate { };
	public System.Action OnShowTreasonButton = delegate { };

	public void ShowTreasonButton(System.Action callback, System.Action callbackNo = null)
	{
		this.callback = callback;
		this.callbackNo = callbackNo;

		OnShowTreasonButton();
	}

	public void HideTreasonButton()
	{
		OnHideTreasonButton();
	}

	public void Click_YesTreason()
	{
		HideTreasonButton();
		if (callback != null)
		{
			callback();
		}
	}

	public void Click_NoTreason()
	{
		HideTreasonButton();
		if (callbackNo != null)
		{
			callbackNo();
		}
	}
}
