public abstract class WonderSingletonLazy<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour {
    private static T _i;
    protected bool applicationQuitting;
    public static T I {
        get {
            if ((UnityEngine.Object)WonderSingletonLazy<T>._i != (UnityEngine.Object)null && ((object)WonderSingletonLazy<T>._i as WonderSingletonLazy<T>).applicationQuitting) {
                UnityEngine.Debug.LogError((object)(string.Concat((object)typeof(T), (object)" was accessed during application quit")));
                return (T)(object)null;
            }
            if ((UnityEngine.Object)WonderSingletonLazy<T>._i == (UnityEngine.Object)null) {
                // AddComponent runs Awake at once while _i is still null. Awake therefore
                // registers the new component and calls AwakeSingleton before this assignment
                // stores the same object.
                WonderSingletonLazy<T>._i = new UnityEngine.GameObject(typeof(T).ToString()).AddComponent<T>();
            }
            return WonderSingletonLazy<T>._i;
        }
    }
    private void Awake() {
        if ((UnityEngine.Object)WonderSingletonLazy<T>._i == (UnityEngine.Object)this) {
            return;
        }
        if ((UnityEngine.Object)WonderSingletonLazy<T>._i != (UnityEngine.Object)null && (UnityEngine.Object)WonderSingletonLazy<T>._i != (UnityEngine.Object)this) {
            UnityEngine.Object.Destroy((UnityEngine.Object)base.gameObject);
        } else {
            WonderSingletonLazy<T>._i = (object)this as T;
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)base.gameObject);
        }
        // Duplicates reach this too, since Destroy only takes effect at the end of the frame.
        AwakeSingleton();
    }
    protected virtual void AwakeSingleton() {
    }
    protected virtual void OnApplicationQuit() {
        applicationQuitting = true;
    }
}
