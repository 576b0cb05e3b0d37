/*
 * An audio clip with its volume, held between 0 and 1 in the inspector.
 */
using UnityEngine;

namespace BriraTro
{
	[System.Serializable]
	public class SoundFileHolder
	{
		public AudioClip clip;
		[Range(0f, 1f)]
		public float volume = 1f;
	}
}
