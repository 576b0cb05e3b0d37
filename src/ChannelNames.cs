/// <summary>
/// Maps each Channels value to its fixed identifier string. Any other value logs an error and
/// returns "error".
/// </summary>
public static class ChannelNames
{
	public const string IDENT_CHANNEL_HANNA = "channel_1";
	public const string IDENT_CHANNEL_MILITARY = "channel_2";

	public static string GetIdentifierForChannel(Channels channel)
	{
		switch (channel)
		{
			case Channels.hanna:
				return IDENT_CHANNEL_HANNA;
			case Channels.military:
				return IDENT_CHANNEL_MILITARY;
			default:
				UnityEngine.Debug.LogError("This should not happen");
				return "error";
		}
	}

	public enum Channels
	{
		hanna,
		military
	}
}
