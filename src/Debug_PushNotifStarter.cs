/*
 * Empty MonoBehaviour; as shown it adds no behaviour to its GameObject.
 */
using UnityEngine;

public class Debug_PushNotifStarter : MonoBehaviour
{
}
