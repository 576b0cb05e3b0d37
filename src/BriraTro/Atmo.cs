/*
 * Names of the looping background sounds: music for each mood, and the military background.
 */
namespace BriraTro
{
	public enum Atmo
	{
		loop_music_base,
		loop_music_joy,
		loop_music_calm,
		loop_music_fear,
		loop_music_sadness,
		loop_music_action,
		loop_military_bg
	}
}
