/*
 * Keeps one live instance per type T. The first object to wake is stored in the static slot read
 * through I, and survives scene loads when the flag is set; any later copy destroys its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BriraTro;

//Will self destruct if theres another one that exists already
public abstract class WonderSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    [SerializeField]
    protected bool dontDestroyOnLoad;
    protected bool selfDestructed;
    static T _i;
    public static T I
    {
        get
        {
            return _i;
        }
    }
    void Awake()
    {
        if (_i != null && _i != this)
        {
            selfDestructed = true;
            Destroy(gameObject);
        }
        else
        {
            _i = this as T;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        // Also runs for copies being destroyed, so overrides should check selfDestructed.
        AwakeSingleton();
    }
    protected virtual void AwakeSingleton()
    {

    }
}
