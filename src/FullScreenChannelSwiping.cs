/*
 * Turns single-finger touches anywhere on screen into channel swipes handled by ChannelSwiping.
 * Swiping starts only after Game_Manager raises LoadingFinished. The same event makes both channel
 * groups non-interactable while they still block raycasts, so taps reach buttons only through
 * HandleUp. A touch starts with no direction and is locked as vertical or horizontal once it
 * passes the drag threshold. Horizontal drags update the channel drag and end in SwitchChannel.
 * Vertical drags are ignored. Nothing reacts while the options or the paywall are showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ChannelSwiping))]
public class FullScreenChannelSwiping : MonoBehaviour
{
	[SerializeField] GameObject mainGroup;
	[SerializeField] GameObject militaryGroup;

	ChannelSwiping swiping;

	Vector2 touchStart;

	DragDirection dragDirection = DragDirection.NoDirection;

	/// <summary>
	/// Cached at Start as the slope limit that separates vertical from horizontal drags.
	/// </summary>
	float sin45;

	bool swipingEnabled = false;

	void Start()
	{
		sin45 = Ralrenix.CircleCalculation.SinForDegree(45);
		swiping = GetComponent<ChannelSwiping>();

		WonderSingleton<Game_Manager>.I.LoadingFinished += AddCanvasGroups;
		WonderSingleton<Game_Manager>.I.LoadingFinished += EnableSwiping;
	}
	private void OnDestroy()
	{
		// Unsubscribing is skipped when the singleton no longer exists.
		if(WonderSingleton<Game_Manager>.I == null)
			return;

		WonderSingleton<Game_Manager>.I.LoadingFinished -= AddCanvasGroups;
		WonderSingleton<Game_Manager>.I.LoadingFinished -= EnableSwiping;
	}

	void EnableSwiping()
	{
		swipingEnabled = true;
	}

	void AddCanvasGroups()
	{
		CanvasGroup canvasGroup = mainGroup.GetComponent<CanvasGroup>();

		if (canvasGroup == null)
			canvasGroup = mainGroup.AddComponent<CanvasGroup>();

		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = true;
		canvasGroup.ignoreParentGroups = false;

		canvasGroup = militaryGroup.GetComponent<CanvasGroup>();

		if (canvasGroup == null)
			canvasGroup = militaryGroup.AddComponent<CanvasGroup>();

		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = true;
		canvasGroup.ignoreParentGroups = false;
	}

	void Update()
	{
		if (!swipingEnabled)
			return;

		if (WonderSingleton<Data_Options>.I != null && WonderSingleton<Data_Options>.I.IsActive)
			return;

		if (WonderSingleton<PaywallManager>.I != null && WonderSingleton<PaywallManager>.I.Visible)
			return;


		// Touches with more than one finger are ignored. In HandleTouch, Stationary phases do
		// nothing, and a cancelled horizontal drag goes back to the channel it started on.
		if (Input.touchCount != 1) return;
		HandleTouch();
	}

	void HandleTouch()
	{
		var touch = Input.GetTouch(0);

		switch (touch.phase)
		{
			case TouchPhase.Began:
				HandleDown(touch.position);
				break;
			case TouchPhase.Moved:
				HandleMove(touch.position);
				break;
			case TouchPhase.Ended:
				HandleUp(touch.position);
				break;
			case TouchPhase.Canceled:
				if (dragDirection == DragDirection.Horizontal)
					swiping.SwitchChannel(swiping.onMainChannel);
				break;
		}
	}

	void HandleDown(Vector2 cursorPosition)
	{
		touchStart = cursorPosition;
		dragDirection = DragDirection.NoDirection;
	}

	void HandleUp(Vector2 cursorPosition)
	{
		// Positive when the finger moved left. As a fraction of screen width: width 1080, start
		// 900, end 360 gives alpha 0.5.
		float diff = touchStart.x - cursorPosition.x;
		float alpha = diff / Screen.width;

		// A tap: raycast at the release point. Hits under an interactable CanvasGroup, or under
		// none, are skipped. Among the rest, the first interactable Button on the hit object or on
		// a direct child of it is clicked, and the search stops.
		if (dragDirection == DragDirection.NoDirection)
		{
			PointerEventData pointer = new PointerEventData(EventSystem.current);
			pointer.position = cursorPosition;
			List<RaycastResult> raycastResults = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointer, raycastResults);

			foreach (var result in raycastResults)
			{
				CanvasGroup group = result.gameObject.GetComponentInParent<CanvasGroup>();

				if (group == null || group.interactable)
				{
					continue;
				}

				Button button = result.gameObject.GetComponentInChildren<Button>();
				if (button != null)
				{
					if (button.interactable == false) continue;

					if (button.transform != result.gameObject.transform && button.transform.parent != result.gameObject.transform)
					{
						continue;
					}

					button.onClick.Invoke();
					break;
				}
			}

			return;
		}

		if (dragDirection == DragDirection.Vertical)
		{
			return;
		}

		swiping.SwitchChannel(alpha);
	}

	void HandleMove(Vector2 cursorPosition)
	{
		if (dragDirection == DragDirection.Horizontal)
		{
			float x;

			// On the main channel x is 1 plus the drag fraction. Width 1000, start 800 and cursor
			// 300 give 0.5. Otherwise x starts at 0 and grows as the finger moves right.
			if (swiping.onMainChannel)
			{
				x = (Screen.width - touchStart.x + cursorPosition.x) / Screen.width;
			}
			else
			{
				x = (cursorPosition.x - touchStart.x) / Screen.width;
			}

			swiping.UpdateChannelDrag(x);
		}
		else if (dragDirection == DragDirection.NoDirection)
		{
			// Below the threshold the direction stays undecided, so releasing still counts as a
			// tap.
			if (Vector2.Distance(touchStart, cursorPosition) < EventSystem.current.pixelDragThreshold)
				return;

			Vector2 direction = (cursorPosition - touchStart).normalized;

			// The absolute dot with up is the sine of the drag's angle above horizontal. Above sin
			// 45° (about 0.707) the drag counts as vertical, and exactly 45° counts as horizontal.
			float dot = Vector2.Dot(Vector2.up, direction);
			dot = Mathf.Abs(dot);

			dragDirection = dot > sin45 ? DragDirection.Vertical : DragDirection.Horizontal;
		}
	}

	enum DragDirection
	{
		NoDirection,
		Vertical,
		Horizontal,
	}
}
