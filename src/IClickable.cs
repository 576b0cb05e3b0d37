/// <summary>
/// Takes the index of the decision a player clicked, as GUI_Decision does.
/// </summary>
public interface IClickable
{
    void Click_Decision(int decision);
}
