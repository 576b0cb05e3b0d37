/*
 * Swaps between pressed and unpressed looks by turning two sets of child objects on and off in
 * opposite directions and recolouring the attached Image, and forwards click listeners to the
 * Button found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class GUI_Decision_Button : GUI_TextComponent
{
  [SerializeField]
  private GameObject[]
    activeButtonObjects;
  [SerializeField]
  private GameObject[]
    inactiveButtonObjects;
  [SerializeField]
  private Color
    inactiveColor;
  [SerializeField]
  private Color
    activeColor;

  private Action clickCallback;
  private Button button;

  /// <summary>
  /// Caches the Button; AddCallbackForBeingClicked relies on this having run first, since before
  /// that button is still null.
  /// </summary>
  protected virtual void Awake()
  {
    button = GetComponent<Button>();
  }

  public virtual void ToggleVisualPressedState(bool pressed)
  {
    foreach (GameObject activeButtonObj in activeButtonObjects)
    {
      activeButtonObj.SetActive(pressed);
    }
    foreach (GameObject inactiveButtonObj in inactiveButtonObjects)
    {
      inactiveButtonObj.SetActive(!pressed);
    }
    GetComponent<Image>().color = pressed ? activeColor : inactiveColor;
  }

  public virtual void Deactivate(bool noButtonSelected)
  {
  }

  public void AddCallbackForBeingClicked(UnityAction clickCallback)
  {
    button.onClick.AddListener(clickCallback);
  }
}
