/// <summary>
/// Empty component set to run in edit mode, with no state or behaviour.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class TimeScale : UnityEngine.MonoBehaviour {
}
