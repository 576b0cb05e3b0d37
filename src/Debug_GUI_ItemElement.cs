/*
 * Holds a text field and two inspector colours, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debug_GUI_ItemElement : MonoBehaviour {

    [SerializeField]
    private Text text;

    [SerializeField]
    private Color hasNoItemColor;

    [SerializeField]
    private Color hasItemColor;
}
