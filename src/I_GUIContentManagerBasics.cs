/// <summary>
/// Lets callers change the message style by its identifier.
/// </summary>
public interface I_GUIContentManagerBasics
{
    void ChangeMessageStyle(string styleIdentifier);
}
