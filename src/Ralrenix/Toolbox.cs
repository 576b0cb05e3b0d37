/*
 * Static helpers: a random opaque color, and a screen-width estimate in reference units blended by
 * the scaler's match factor.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace Ralrenix
{
	public static class Toolbox
	{
		public static Color RandomColor()
		{
			return new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
		}

		/// <summary>
		/// With match 1 and reference 1080×1920 on a 1080×2340 screen, this gives 1920×1080/2340 ≈
		/// 886. With match 0 it gives 1080.
		/// </summary>
		public static float ScreenEdgeAlpha(CanvasScaler scaler)
		{
			//I think this is not so nice
			return scaler.referenceResolution.y * Screen.width / Screen.height * scaler.matchWidthOrHeight + scaler.referenceResolution.x * (1 - scaler.matchWidthOrHeight);
		}
	}
}
