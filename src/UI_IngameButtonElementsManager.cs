/*
 * Keeps a registry of in-game button elements and a shared on/off state, and pushes that state to
 * each element.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_IngameButtonElementsManager
{
    public static readonly UI_IngameButtonElementsManager I = new UI_IngameButtonElementsManager();

    bool isOn = false;
    List<UI_IngameButtonElement> elements = new List<UI_IngameButtonElement>();

    public void RegisterNewElement(UI_IngameButtonElement element)
    {
        if (!elements.Contains(element))
        {
            elements.Add(element);
        }
        // Applies the current state on registration, so elements registered later match the rest;
        // registering twice only applies it again.
        element.Toggle(isOn);
    }

    public void UnregisterElement(UI_IngameButtonElement element)
    {
        elements.Remove(element);
    }

    public void ToggleUIButtons(bool enable)
    {
        isOn = enable;
        foreach(UI_IngameButtonElement e in elements)
        {
            e.Toggle(isOn);
        }
    }
}
