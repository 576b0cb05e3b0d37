/*
 * Turns heart-rate levels into background heartbeat and vein loops. The constructor registers the
 * instance with the heart-monitor manager, which then calls SetMood or SetHeartRatesOverTime. Each
 * case asks the shared sound loader for clips and passes them to the shared loop manager, together
 * with a fade target for the heartbeat.
 */
using UnityEngine;

namespace BriraTro
{
	public class Sound_HeartRateSwitcher : I_HeartMonitor 
	{
		#region CYCLE
		public Sound_HeartRateSwitcher()
		{
			HeartMonitorManager.I.AddNewHeartMonitor(this);
		}
		#endregion

		public void SetMood(HeartMonitorManager.HeartRate heartRate)
		{
			// Low, Medium and Normal share the first heartbeat and vein loops, with the heartbeat
			// faded to 0. Increased and SlighlyHigher, then High, then VeryHigh step the heartbeat
			// loops through 02, 03 and 04 and the vein loops through 01, 02 and 03, each with the
			// fade at 1. Flatline only fades to 0 and schedules nothing. A value without a case
			// changes nothing.
			switch(heartRate)
			{
			case HeartMonitorManager.HeartRate.Low:
			case HeartMonitorManager.HeartRate.Medium:
			case HeartMonitorManager.HeartRate.Normal:
				WonderSingleton<Sound_BGLoopManager>.I.ScheduleHeartbeat(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_heartbeat_01));
				WonderSingleton<Sound_BGLoopManager>.I.ScheduleVeins(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_veins_01));
                	WonderSingleton<Sound_BGLoopManager>.I.FadeHeartbeat(0f);
				break;
			case HeartMonitorManager.HeartRate.Increased:
			case HeartMonitorManager.HeartRate.SlighlyHigher:
                	WonderSingleton<Sound_BGLoopManager>.I.FadeHeartbeat(1f);
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleVeins(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_veins_01));
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleHeartbeat(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_heartbeat_02));
				break;
			case HeartMonitorManager.HeartRate.High:
                	WonderSingleton<Sound_BGLoopManager>.I.FadeHeartbeat(1f);
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleVeins(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_veins_02));
                	WonderSingleton<Sound_BGLoopManager>.I.ScheduleHeartbeat(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_heartbeat_03));
				break;
			case HeartMonitorManager.HeartRate.VeryHigh:
				   WonderSingleton<Sound_BGLoopManager>.I.FadeHeartbeat(1f);           
				   WonderSingleton<Sound_BGLoopManager>.I.ScheduleVeins(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_veins_03));   
				   WonderSingleton<Sound_BGLoopManager>.I.ScheduleHeartbeat(WonderSingleton<Sound_Loader>.I.GetSoundfile(HeartBeats.loop_heartbeat_04));
				break;
			case HeartMonitorManager.HeartRate.Flatline:
				WonderSingleton<Sound_BGLoopManager>.I.FadeHeartbeat(0f);
				break;
			}
			
		}

		public void SetHeartRatesOverTime(System.Collections.Generic.List<HeartMonitorManager.HeartRate> heartRates, float totalTime)
		{
			// Only the last entry is applied and totalTime is ignored. An empty list makes the
			// index -1 and throws.
			SetMood(heartRates[heartRates.Count - 1]);
		}

		/// <summary>
		/// Both interface members are empty; volume changes come only through FadeHeartbeat in
		/// SetMood.
		/// </summary>
		public void FadeIn()
		{
		}
		public void FadeOut()
		{
		}
	}
}
