/// <summary>
/// SaveInitialState records a starting state that Reset later returns to.
/// </summary>
public interface IResetable
{
    void SaveInitialState();
    void Reset();
}
