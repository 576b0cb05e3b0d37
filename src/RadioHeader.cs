/*
 * Shows the sprite of whichever landmark is clicked in the assigned Story_Buildings. It subscribes
 * in Awake and unsubscribes in OnDestroy, so the event never calls into a destroyed header.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadioHeader : MonoBehaviour
{
    [SerializeField] private Image headerIcon;
    [SerializeField] private Story_Buildings buildings;
    
    void Awake()
    {
        if(buildings != null)
        {
            buildings.onLandmarkClicked += UpdateHeaderIcon;
        }
    }

    void OnDestroy()
    {
        if (buildings != null)
        {
            buildings.onLandmarkClicked -= UpdateHeaderIcon;
        }
    }

    public void UpdateHeaderIcon(Landmark landmark)
    {
        headerIcon.sprite = landmark.Sprite;
    }

}
