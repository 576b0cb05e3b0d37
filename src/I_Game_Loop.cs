/*
 * One channel's story loop, as GUI_LoopFactory hands it out; its events report that a session
 * reached a decision or a downtime.
 */
using System;

public interface I_Game_Loop
{
    event Action OnSessionReachedUserDecision;
    event Action OnSessionReachedDowntime;

    void StartLoop(string startNode = "");
    void LoadOnAddingItem();
    void DisableLoadOnAddingItem();
    void Break();
    void OnSessionEnded();
    void ClearAllStorydata();
}
