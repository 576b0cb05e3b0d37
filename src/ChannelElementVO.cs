/// <summary>
/// Shared fields for channel cell data: loopID, cell height and a first-time-visible flag.
/// </summary>
public abstract class ChannelElementVO {
    
    public int loopID;
    public float cellHeight;
    public bool firstTimeVisible;
}
