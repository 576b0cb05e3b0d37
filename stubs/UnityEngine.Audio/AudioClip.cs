// Stands in for UnityEngine.AudioClip: a named sound with a length and no sample data. The player
// makes silent clips with AudioClip.Create(name, lengthSamples, channels, frequency, stream).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		int lengthSamples;
		int sampleFrequency;

		/// <summary>Length in seconds: samples / frequency.</summary>
		public float length { get { return sampleFrequency > 0 ? (float)lengthSamples / sampleFrequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, lengthSamples = lengthSamples, sampleFrequency = frequency };
		}
	}
}
