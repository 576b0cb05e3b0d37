/// <summary>
/// Plain data holding a story identifier and its version number, both as strings.
/// </summary>
public class Story_MetaInfo
{
	public string identifier;
	public string versionNumber;
}
