// Stands in for UnityEngine.AudioSettings: the audio clock. There is no device; the clock is the
// engine's real time since start, in seconds.
namespace UnityEngine
{
	public static class AudioSettings
	{
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}
}
