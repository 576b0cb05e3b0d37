// Stand-in for the TypefaceAnimator text effect: draws nothing, but keeps the settings the scripts
// write and runs the progress from 0 to 1 over duration (after delay), in scaled or unscaled time,
// once, looping or ping-ponging; a finished Once run invokes onComplete.
using UnityEngine;
using UnityEngine.Events;

public class TypefaceAnimator : MonoBehaviour
{
	public enum TimeMode { Time, UnscaledTime }
	public enum Style { Once, Loop, PingPong }

	public TimeMode timeMode = TimeMode.Time;
	public Style style = Style.Once;
	public float duration = 1f;
	public float speed = 1f;
	public float delay;
	public bool playOnAwake = true;
	[Range(0, 1)] public float progress;

	public bool useAlpha;
	public float alphaFrom = 0f;
	public float alphaTo = 1f;
	public float alphaSeparation;
	public Color colorFrom = Color.white;
	public Color colorTo = Color.white;

	public UnityEvent onComplete = new UnityEvent();

	[System.NonSerialized] bool playing;
	[System.NonSerialized] bool backwards;
	[System.NonSerialized] float waited;

	void Start()
	{
		if (playOnAwake) Play();
	}

	public void Play()
	{
		if (progress >= 1f) progress = 0f;
		waited = 0f;
		backwards = false;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		if (!playing) return;
		float dt = timeMode == TimeMode.Time ? Time.deltaTime : Time.unscaledDeltaTime;
		if (waited < delay)
		{
			waited += dt;
			if (waited < delay) return;
			dt = waited - delay;
		}
		float step = duration > 0f ? dt / duration : 1f;
		progress += backwards ? -step : step;
		if (progress < 1f && progress > 0f) return;
		switch (style)
		{
			case Style.Once:
				progress = 1f;
				playing = false;
				onComplete.Invoke();
				break;
			case Style.Loop:
				progress -= Mathf.Floor(progress);
				break;
			case Style.PingPong:
				backwards = progress >= 1f;
				progress = Mathf.Clamp01(progress);
				break;
		}
	}
}
