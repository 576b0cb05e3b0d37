/*
 * Destroys its GameObject, dropping its NewMessageManager subscription first, when a new message
 * arrives for channel_2; messages for any other identifier are ignored.
 */
using UnityEngine;

public class RemoveNoMessageText : MonoBehaviour {
	
	void Start () {
        NewMessageManager.I.onNewMessage += RemoveSelf;
    }

    void RemoveSelf(string identifier)
    {
        if(identifier == "channel_2")
        {
            NewMessageManager.I.onNewMessage -= RemoveSelf;
            Destroy(gameObject);
        }
    }
}
