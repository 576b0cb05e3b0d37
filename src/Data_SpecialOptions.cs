/*
 * Groups a settings sub-panel so it can be shown or hidden, and sends its back button to the main
 * options menu with a click sound.
 */
using UnityEngine;
using BriraTro;

//This isnt where the options actually are, its purely for packing the options UIs modular style
public class Data_SpecialOptions : MonoBehaviour
{
    public Transform contentHolder;

    public void Click_Back() {
        Data_Options.I.Back();
        Sound_Manager.I.PlaySound(Beeps.fx_settingsMenu, true,false,string.Empty);
    }

    /// <summary>
    /// Enables / Disables the gameobject of this.
    /// </summary>
    public void Toggle(bool enable) {
        // Deactivating the object also hides and pauses all of its children.
        gameObject.SetActive(enable);
    }
}
