// Stands in for UnityEngine.Audio.AudioMixer, AudioMixerGroup and AudioMixerSnapshot: no sound is
// mixed; the mixer keeps its exposed float parameters and the snapshot weights it was last sent to.
// The player creates them with the constructors (Unity loads them as assets).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<AudioMixerSnapshot, float> snapshotWeights = new Dictionary<AudioMixerSnapshot, float>();

		public AudioMixer(string name) { this.name = name; }

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		/// <summary>A parameter never set reads as 0 (dB), the value of an exposed volume at rest.</summary>
		public bool GetFloat(string name, out float value)
		{
			if (!parameters.TryGetValue(name, out value)) value = 0f;
			return true;
		}

		/// <summary>The weights become the mix at once; there is no sound to fade over timeToReach.</summary>
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			snapshotWeights.Clear();
			for (int i = 0; i < snapshots.Length; i++)
				snapshotWeights[snapshots[i]] = weights[i];
		}

		/// <summary>Host side (the player's screen): the weight a snapshot was last sent to, 0 if none.</summary>
		public float SnapshotWeight(AudioMixerSnapshot snapshot)
		{
			float weight;
			return snapshotWeights.TryGetValue(snapshot, out weight) ? weight : 0f;
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }

		public AudioMixer audioMixer { get; }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixerSnapshot(string name) { this.name = name; }
	}
}
