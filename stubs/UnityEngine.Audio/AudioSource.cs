// Stands in for UnityEngine.AudioSource: plays nothing, keeps what the scripts read. A played clip
// counts as playing until its length has passed on AudioSettings.dspTime (never while looping), a
// scheduled end time passes, or Stop; one-shots count as playing for their clip's length.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_Mute;
		[SerializeField] float m_SpatialBlend;
		[SerializeField] Audio.AudioMixerGroup m_OutputAudioMixerGroup;

		// Playback state; a copy made by Instantiate starts silent.
		[System.NonSerialized] bool playing;
		[System.NonSerialized] double startDsp;               // when the clip starts (later than now while scheduled)
		[System.NonSerialized] double endDsp = double.MaxValue; // SetScheduledEndTime
		[System.NonSerialized] float startOffset;             // clip position at startDsp
		[System.NonSerialized] double oneShotsEnd;            // the last one-shot ends here

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get { return m_OutputAudioMixerGroup; } set { m_OutputAudioMixerGroup = value; } }

		static double Now { get { return AudioSettings.dspTime; } }

		bool ClipPlaying
		{
			get
			{
				if (!playing || m_Clip == null) return false;
				double now = Now;
				if (now >= endDsp) return false;
				return m_Loop || now < startDsp + (m_Clip.length - startOffset);
			}
		}

		public bool isPlaying { get { return ClipPlaying || Now < oneShotsEnd; } }

		/// <summary>Position in the clip in seconds.</summary>
		public float time
		{
			get
			{
				if (!ClipPlaying) return playing ? 0f : startOffset;
				double pos = startOffset + System.Math.Max(0.0, Now - startDsp);
				return m_Loop && m_Clip.length > 0 ? (float)(pos % m_Clip.length) : (float)pos;
			}
			set
			{
				if (ClipPlaying && Now > startDsp) startDsp = Now;
				startOffset = value;
			}
		}

		public void Play() { PlayScheduled(Now); }

		public void PlayScheduled(double dspStart)
		{
			if (m_Clip == null) return;
			if (playing) startOffset = 0f;
			playing = true;
			startDsp = dspStart;
			endDsp = double.MaxValue;
		}

		public void SetScheduledEndTime(double dspEnd) { endDsp = dspEnd; }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			oneShotsEnd = System.Math.Max(oneShotsEnd, Now + clip.length);
		}

		public void Stop()
		{
			playing = false;
			startOffset = 0f;
			oneShotsEnd = 0;
			endDsp = double.MaxValue;
		}
	}
}
