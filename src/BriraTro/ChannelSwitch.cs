/*
 * Channel switch sounds; ChannelSwiping plays ToMain or ToMilitary through Sound_Manager.
 */
namespace BriraTro
{
	public enum ChannelSwitch
	{
		ToMilitary,
		ToMain,
		NewMessages
	}
}
