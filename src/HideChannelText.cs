using System;
using UnityEngine;

public class HideChannelText : MonoBehaviour
{
	public event Action onClickedBackgroud;

	public void Click()
	{
		if (onClickedBackgroud != null)
		{
			onClickedBackgroud();
		}
	}
}
