/*
 * Names of the looping heartbeat, veins and flatline sounds.
 */
namespace BriraTro
{
	public enum HeartBeats
	{
		loop_heartbeat_01,
		loop_heartbeat_02,
		loop_heartbeat_03,
		loop_heartbeat_04,
		loop_veins_01,
		loop_veins_02,
		loop_veins_03,
		loop_flatline
	}
}
