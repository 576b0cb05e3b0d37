/*
 * Holds frame-rate display settings (half-second interval, black font, buttons shown) and also
 * runs in edit mode, with no methods.
 */
namespace Ralrenix {
    [UnityEngine.ExecuteInEditMode]
    public class DisplayFPS : UnityEngine.MonoBehaviour {
        private float timeleft;
        private float currentFPS;
        public bool showButtons = true;
        public UnityEngine.Color fontColor = UnityEngine.Color.black;
        public float updateInterval = 0.5f;
    }
}
