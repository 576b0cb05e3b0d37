/*
 * Provides one shared, smoothed reading of the device's gravity vector, plus a strength for each
 * scene layer, to the Parallax components. Awake registers this object as the static Instance.
 * Update eases CurrentValue toward Input.gyro.gravity with a separate SmoothDamp per axis, so
 * every Parallax reading it sees the same value within a frame. The strengths are plain inspector
 * settings looked up through GetStrength.
 */
using UnityEngine;

namespace Ralrenix
{
    public class ParallaxManager : MonoBehaviour
    {
        /// <summary>
        /// Smoothed gravity; each component trails the raw sensor value by roughly its smoothTime
        /// in seconds.
        /// </summary>
        private Vector3 currentValue;
        /// <summary>
        /// SmoothDamp reads and writes these by reference, so they must persist between frames for
        /// the easing to stay continuous.
        /// </summary>
        private float velocityX, velocityY, velocityZ;
        public Vector3 CurrentValue { get { return currentValue; } }
        /// <summary>
        /// Whichever ParallaxManager runs Awake last becomes the instance.
        /// </summary>
        private static ParallaxManager _instance;
        public static ParallaxManager Instance { get { return _instance; } }

        [SerializeField] private float smoothTimeX =1f;
        [SerializeField] private float smoothTimeY = 1f;
        [SerializeField] private float smoothTimeZ = 1f;
        [Range(0,1)] [SerializeField] private float SkyStrength;
        [Range(0, 1)] [SerializeField] private float MountainStrength;
        [Range(0, 1)] [SerializeField] private float FieldStrength;
        [Range(0, 1)] [SerializeField] private float HouseStrength;
        [Range(0, 1)] [SerializeField] private float BarnStrength;
        [Range(0, 1)] [SerializeField] private float HillsStrength;
        [Range(0, 1)] [SerializeField] private float LakeStrength;
        [Range(0, 1)] [SerializeField] private float CountryStrength;
        [Range(0, 1)] [SerializeField] private float HUDStrength;

        public enum layers
        {
            Sky,
            Mountain,
            Field,
            House,
            Barn,
            Hills,
            Lake,
            Country,
            HUD
        }
        

        /// <summary>
        /// Maps a layer to its inspector strength. Any value outside the declared members yields 0,
        /// which leaves that object still.
        /// </summary>
        public float GetStrength(layers layer)
        {
            switch (layer)
            {
                case layers.Sky:
                    return SkyStrength;
                case layers.Mountain:
                    return MountainStrength;
                case layers.Field:
                    return FieldStrength;
                case layers.House:
                    return HouseStrength;
                case layers.Barn:
                    return BarnStrength;
                case layers.Hills:
                    return HillsStrength;
                case layers.Lake:
                    return LakeStrength;
                case layers.Country:
                    return CountryStrength;
                case layers.HUD:
                    return HUDStrength;
                default:
                    return 0f;
            }
        }

        void Awake()
        {
            _instance = this;
            // Takes one easing step from the zero vector before the first Update.
            currentValue.x = Mathf.SmoothDamp(currentValue.x, Input.gyro.gravity.x, ref velocityX, smoothTimeX);
            currentValue.y = Mathf.SmoothDamp(currentValue.y, Input.gyro.gravity.y, ref velocityY, smoothTimeY);
            currentValue.z = Mathf.SmoothDamp(currentValue.z, Input.gyro.gravity.z, ref velocityZ, smoothTimeZ);
        }

        void OnDestroy()
        {
            // Clears the static reference only if it still points here, so destroying an older
            // manager doesn't unregister a newer one.
            if (_instance == this)
            {
                _instance = null;
            }
        }

        void Update()
        {
            // SmoothDamp uses Time.deltaTime by default, so the easing rate doesn't depend on
            // frame rate.
            currentValue.x = Mathf.SmoothDamp(currentValue.x, Input.gyro.gravity.x, ref velocityX, smoothTimeX);
            currentValue.y = Mathf.SmoothDamp(currentValue.y, Input.gyro.gravity.y, ref velocityY, smoothTimeY);
            currentValue.z = Mathf.SmoothDamp(currentValue.z, Input.gyro.gravity.z, ref velocityZ, smoothTimeZ);
        }
    }



}
