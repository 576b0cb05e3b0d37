using System;
using UnityEngine;

/// <summary>
/// Would run the decryption minigame of an encryption area. This build has none: every request
/// ends at once, unfinished, with the texts as locked as they started.
/// </summary>
public class GUI_Decrypt_MenuManager : WonderSingleton<GUI_Decrypt_MenuManager>
{
    public void StartMinigame(Action<bool[], bool> onMinigameEnded, int difficulty, Text_Container[] texts)
    {
        Debug.Log("No decryption minigame for " + texts.Length + " texts");
        onMinigameEnded(new bool[1], false);
    }
}
