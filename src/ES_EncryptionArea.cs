/*
 * Gathers encrypted text objects into one scroller cell and, once writing has ended, turns the
 * cell into a button that opens the decryption minigame. StartNewArea stores the difficulty and
 * solved callback and hides the button look. Each AddTextfield call keeps the text and its
 * component. FinishedWritingArea enables the button. When the minigame reports back, every text
 * component gets the lock state, and a finished game disables the button and fires the solved
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using System;

public class ES_EncryptionArea : EnhancedScrollerCellView {

    [SerializeField]
    private RectOffset padding;

    private Action solvedCallback;
    private int difficulty;
    private List<Text_Container> texts = new List<Text_Container>();
    private List<GUI_TextComponent_Encrypted> textComponents = new List<GUI_TextComponent_Encrypted>();

    public void StartNewArea(int difficulty, Action solvedCallback) {
        this.difficulty = difficulty;
        this.solvedCallback = solvedCallback;

        ToggleDecryptable(false);
    }

    public void AddTextfield(GameObject textObj, Text_Container text) {
        texts.Add(text);
        textObj.transform.SetParent(GetComponent<RectTransform>(), false);
        textComponents.Add(textObj.GetComponent<GUI_TextComponent_Encrypted>());
    }

    public void FinishedWritingArea() {
        ToggleDecryptable(true);
    }

    public void ToggleDecryptable(bool enable) {
        GetComponent<Image>().enabled = enable;
        // The serialized padding applies only while the area can be clicked; otherwise a zero
        // RectOffset lets the cell fit tightly around its texts.
        GetComponent<VerticalLayoutGroup>().padding = enable ? padding : new RectOffset();
        GetComponent<Button>().enabled = enable;
    }
    
    public void Click_StartMinigame() {
        // The texts are copied to an array at click time, and OnMinigameEnded is handed over as
        // the callback for when the game stops.
        GUI_Decrypt_MenuManager.I.StartMinigame(OnMinigameEnded, difficulty, texts.ToArray());
    }

    private void OnMinigameEnded(bool[] lockState, bool finishedGame) {
        foreach (GUI_TextComponent_Encrypted component in textComponents) {
            // Every text component receives the same lock-state array, even when the game was left
            // unfinished.
            component.UpdateDecryption(lockState);
        }

        if (finishedGame) {
            ToggleDecryptable(false);
            solvedCallback?.Invoke();
        }
    }
}
