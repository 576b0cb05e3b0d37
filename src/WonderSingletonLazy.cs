public abstract class WonderSingletonLazy<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour {
    private static T _i;
    protected bool applicationQuitting;
    public static T I {
        get {
            if (_i != null && (_i as WonderSingletonLazy<T>).applicationQuitting) {
                UnityEngine.Debug.LogError(string.Concat(typeof(T), " was accessed during application quit"));
                return null;
            }
            if (_i == null) {
                // AddComponent runs Awake at once while _i is still null. Awake therefore
                // registers the new component and calls AwakeSingleton before this assignment
                // stores the same object.
                _i = new UnityEngine.GameObject(typeof(T).ToString()).AddComponent<T>();
            }
            return _i;
        }
    }
    private void Awake() {
        if (_i == this) {
            return;
        }
        if (_i != null && _i != this) {
            Destroy(gameObject);
        } else {
            _i = this as T;
            DontDestroyOnLoad(gameObject);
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
