/*
 * Maps each mood to an overlay music loop. The constructor registers the instance with the mood
 * manager. SetMoodsOverTime reduces the list to one mood, and SetMood fetches the matching clip
 * from the shared sound loader and schedules it on the shared loop manager.
 */
using UnityEngine;

namespace BriraTro
{
	public class Sound_MoodSwitcher : I_MoodEffect
	{			
		#region CYCLE
		public Sound_MoodSwitcher()
		{
			MoodManager.I.AddMoodEffect(this);
		}
		#endregion


		public void SetMoodsOverTime(System.Collections.Generic.List<MoodHandler.Mood> moods, float totalTime)
		{
			// Only the mood returned by Peek(0) is used, and totalTime is ignored.
			SetMood(moods.Peek(0));
		}
		
		public void SetMood(MoodHandler.Mood mood)
		{
			switch(mood)
			{
			// none schedules the same calm loop as calm. A mood without a case schedules nothing
			// and leaves the current overlay as it is.
			case MoodHandler.Mood.none:
				WonderSingleton<Sound_BGLoopManager>.I.ScheduleOverlayTrack(WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_calm));
				break;
			case MoodHandler.Mood.calm:
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleOverlayTrack(WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_calm));
				break;
			case MoodHandler.Mood.joy:
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleOverlayTrack(WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_joy));
				break;
			case MoodHandler.Mood.action:
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleOverlayTrack(WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_action));
				break;
			case MoodHandler.Mood.sadness:
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleOverlayTrack(WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_sadness));
				break;
			case MoodHandler.Mood.fear:
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleOverlayTrack(WonderSingleton<Sound_Loader>.I.GetSoundfile(Atmo.loop_music_fear));
				break;
			}
		}
	}

}
