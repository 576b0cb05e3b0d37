/*
 * Raises onClickedBackground on Click when it has subscribers.
 */
using System;
using UnityEngine;

public class HideChannelText : MonoBehaviour
{
	public event Action onClickedBackground;

	public void Click()
	{
		if (onClickedBackground != null)
		{
			onClickedBackground();
		}
	}
}
