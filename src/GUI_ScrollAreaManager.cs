/*
 * Keeps a chat scroll area pinned to its newest content. New content restarts a timed glide to the
 * bottom, and a user click or a late scroll cancels it. While the area is hidden, new messages are
 * counted with the channel switcher and the view snaps straight to the end. Init must run first so
 * content changes arrive and the identifier is set.
 */
using UnityEngine.UI;

public class GUI_ScrollAreaManager : UnityEngine.MonoBehaviour, IGUIScrollArea
{
	[UnityEngine.SerializeField] private ScrollRect scrollRect;
	[UnityEngine.SerializeField] private UnityEngine.Transform contentParent;
	public UnityEngine.Transform ContentParent => contentParent;

	private string identifier;
	private float timeSinceAutoscrolling;
	[UnityEngine.SerializeField]
	private float autoScrollTime = 2;
	[UnityEngine.SerializeField]
	private float selfScrollAllowTime = 1.5f;

	private bool scrollToZero = true;
	
	public void Init(GUI_ContentManager contentManager, string identifier)
	{
		contentManager.OnNewContentAdded += OnScrollContentChange;
		WonderSingleton<GUI_ChannelSwitcher>.I.AddNewChannelScrollArea(this, identifier);
		this.identifier = identifier;
	}

	public void OnScrollContentChange(bool onMessageAdded)
	{
		if (!gameObject.activeSelf)
		{
			if (onMessageAdded)
			{
				WonderSingleton<GUI_ChannelSwitcher>.I.AddNewOffscreenMessage(identifier);
			}
			InstantScrollToEnd();
			return;
		}
		// Resetting the timer to autoScrollTime makes the glide in Update start again from t = 0.
		timeSinceAutoscrolling = autoScrollTime;
		scrollToZero = true;
	}

	public void OnScrollingInArea()
	{
		// With the defaults 2 and 1.5, a scroll only cancels the glide once 0.5 s have passed
		// since it started.
		if (timeSinceAutoscrolling < selfScrollAllowTime)
		{
			scrollToZero = false;
		}
	}

	private void Update()
	{
		timeSinceAutoscrolling -= UnityEngine.Time.deltaTime;
		if (scrollToZero)
		{
			// t rises from 0 to 1 over autoScrollTime, for example 0.25 after 0.5 s. Mathf.Lerp
			// clamps it, so after that the position stays at 0, the bottom.
			scrollRect.verticalNormalizedPosition = UnityEngine.Mathf.Lerp(scrollRect.verticalNormalizedPosition, 0, (autoScrollTime - timeSinceAutoscrolling)/autoScrollTime);
		}
	}

	public void OnClick()
	{
		scrollToZero = false;
	}

	public void InstantScrollToEnd()
	{
		scrollRect.verticalNormalizedPosition = 0;
		scrollToZero = false;
	}

	public void ToggleActive(bool enable)
	{
		gameObject.SetActive(enable);
		if (enable)
		{
			InstantScrollToEnd();
		}
	}
}
