/*
 * Moves one scene layer against the device's tilt every frame. Start finds the scene's
 * ParallaxManager, reads this layer's strength, turns on the gyroscope and records the resting
 * position. Update then rebuilds the position from that resting point using the manager's smoothed
 * gravity vector, so offsets never pile up. UI elements move through anchoredPosition3D with the
 * offset scaled by 100; other objects move through localPosition.
 */
using UnityEngine;

namespace Ralrenix
{
    public class Parallax : MonoBehaviour
    {
        private Transform transform;
        private RectTransform rectTransform;
        private bool useRectTransform = false;
        /// <summary>
        /// The flags combine bitwise: xyAxis is xAxis|yAxis (1|2) and xzAxis is xAxis|zAxis (1|4),
        /// so a combined value passes more than one of the tests in Update.
        /// </summary>
        [System.Flags]
        private enum ParallaxAxis
        {
            NoAxis = 0,
            xAxis = 1, yAxis = 2, zAxis = 4,
            xyAxis = 3, xzAxis = 5,
            xyzAxis = 7
        }

        private Vector3 startPosition;
        private Vector3 tempPosition;

        private float currentValue;
        private float velocity;
        [SerializeField] private ParallaxManager.layers layer;

        /// <summary>
        /// When true, the strength cached in Start is used for the object's whole lifetime. When
        /// false, the manager's current value for the layer is read every frame.
        /// </summary>
        [SerializeField] bool initialStrength = true;
        private float parallaxStrength = 0.5f;
        [SerializeField] [Range(0, 1)] private float yAxisDamper;
        [SerializeField] [Range(0, 1)] private float xAxisDamper;
        [SerializeField] private ParallaxAxis axisForXAxis = ParallaxAxis.xAxis;
        [SerializeField] private ParallaxAxis axisForYAxis = ParallaxAxis.yAxis;

        private ParallaxManager parallax;

        void Start()
        {
            transform = GetComponent<Transform>();
            rectTransform = transform as RectTransform;
            if(rectTransform != null)
            {
                useRectTransform = true;
            }
            // ParallaxManager sets Instance in its Awake, and Unity runs every Awake in a scene
            // before any Start, so a manager in the same scene is found here. Disabling the
            // component stops Update, which would otherwise dereference the missing manager.
            parallax = ParallaxManager.Instance;
            if (parallax == null)
            {
                this.enabled = false;
                return;
            }
            parallaxStrength = parallax.GetStrength(layer);
            Input.gyro.enabled = true;
            startPosition = useRectTransform ? rectTransform.anchoredPosition3D : transform.localPosition;
        }


        void Update()
        {
            tempPosition = startPosition;
            Vector3 rawValue = parallax.CurrentValue;
            Vector2 selectedValue = Vector3.zero;

            // The axis tests run in x, y, z order and each one overwrites the previous result, so
            // for a combined flag such as xzAxis the later axis (z) wins. A device y tilt mapped
            // onto screen x is negated; every other mapping is copied as is.
            if ((axisForXAxis & ParallaxAxis.xAxis) != 0)
            {
                selectedValue.x = rawValue.x;
            }
            if ((axisForXAxis & ParallaxAxis.yAxis) != 0)
            {
                selectedValue.x = -rawValue.y;
            }
            if ((axisForXAxis & ParallaxAxis.zAxis) != 0)
            {
                selectedValue.x = rawValue.z;
            }


            if ((axisForYAxis & ParallaxAxis.xAxis) != 0)
            {
                selectedValue.y = rawValue.x;
            }
            if ((axisForYAxis & ParallaxAxis.yAxis) != 0)
            {
                selectedValue.y = rawValue.y;
            }
            if ((axisForYAxis & ParallaxAxis.zAxis) != 0)
            {
                selectedValue.y = rawValue.z;
            }




            float strengthInLayer = parallax.GetStrength(layer);
            // Example for a UI layer: rawValue.x 0.2, strength 0.5 and xAxisDamper 0.2 give 0.2 ×
            // 0.5 × 0.8 × 100 = 8, so the element sits 8 units left of its start. A damper of 1
            // cancels all motion on that axis.
            tempPosition.x -= (selectedValue.x * (initialStrength? parallaxStrength : strengthInLayer) * (1-xAxisDamper) * (useRectTransform? 100 : 1));
            tempPosition.y -= (selectedValue.y * (initialStrength ? parallaxStrength : strengthInLayer) * (1-yAxisDamper) *	(useRectTransform ? 100 : 1));
            if (useRectTransform)
            {
                rectTransform.anchoredPosition3D = tempPosition;
            }
            else
            {
                transform.localPosition = tempPosition;
            }
        }
    }
}
