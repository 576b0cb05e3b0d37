/// <summary>
/// Makes a UI Image's alpha, its HSV brightness, or both drift around a base colour using Perlin
/// noise. Awake caches the Image and picks a random noise row, and Start takes the Image's colour
/// as the base. Each Update writes a perturbed copy of the base, and LateUpdate records the written
/// colour. If the colour is changed after this LateUpdate and before the next Update, the mismatch
/// makes Update adopt that colour as the new base instead of overwriting it.
/// </summary>
public class ColorAnimator : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private bool animateTransparency;
    [UnityEngine.SerializeField]
    private bool animateValue;
    private UnityEngine.UI.Image image;
    private float randomNoiseOffset;
    private UnityEngine.Color currentColor;
    private UnityEngine.Color lastTimeColor;
    private float transparencyTime;
    private float valueTime;
    [UnityEngine.SerializeField]
    private float transparencySpeed = 1f;
    [UnityEngine.Range(0f, 255f)]
    [UnityEngine.SerializeField]
    private int transparencyFluctuation = 255;
    [UnityEngine.SerializeField]
    private float valueSpeed = 1f;
    [UnityEngine.Range(0f, 255f)]
    [UnityEngine.SerializeField]
    private int valueFluctuation = 255;
    /// <summary>
    /// Multiplies both noise clocks and can only be set; 1 leaves the configured speeds unchanged.
    /// </summary>
    private float _speedModulator = 1f;
    public float SpeedModulator {
        set {
            _speedModulator = value;
        }
    }
    private void Awake() {
        image = GetComponent<UnityEngine.UI.Image>();
        // A separate row of the noise field per instance keeps several animated images from
        // pulsing in step.
        randomNoiseOffset = UnityEngine.Random.Range(0f, 100f);
    }
    private void Start() {
        lastTimeColor = currentColor = image.color;
    }
    private void Update() {
        if (lastTimeColor != image.color) {
            currentColor = image.color;
        }
        if (animateValue) {
            NoiseValue();
        }
        if (animateTransparency) {
            NoiseTransparency();
        }
    }
    private void LateUpdate() {
        lastTimeColor = image.color;
    }
    private void NoiseTransparency() {
        transparencyTime += UnityEngine.Time.deltaTime * transparencySpeed * _speedModulator;
        float noise = UnityEngine.Mathf.PerlinNoise(transparencyTime, randomNoiseOffset);
        noise -= 0.5f;
        // The centred noise, about -0.5 to 0.5, is scaled by fluctuation/255*2. At 255 the swing
        // is about ±1 and at 51 about ±0.2, before clamping to 0..1.
        noise *= transparencyFluctuation / 255f * 2f;
        UnityEngine.Color color = image.color;
        color.a = UnityEngine.Mathf.Clamp01(currentColor.a + noise);
        image.color = color;
    }
    private void NoiseValue() {
        valueTime += UnityEngine.Time.deltaTime * valueSpeed * _speedModulator;
        float noise = UnityEngine.Mathf.PerlinNoise(valueTime, randomNoiseOffset);
        noise -= 0.5f;
        noise *= valueFluctuation / 255f * 2f;
        image.color = ChangeColorValueInHSV(currentColor, noise);
    }
    /// <summary>
    /// The second argument is added to the HSV value channel, not to alpha. The original alpha is
    /// copied back because the HSV round trip does not carry it.
    /// </summary>
    private UnityEngine.Color ChangeColorValueInHSV(UnityEngine.Color color, float valueOffset) {
        float hue, saturation, value;
        float originalAlpha = color.a;
        UnityEngine.Color.RGBToHSV(color, out hue, out saturation, out value);
        value = UnityEngine.Mathf.Clamp01(value + valueOffset);
        color = UnityEngine.Color.HSVToRGB(hue, saturation, value);
        color.a = originalAlpha;
        return color;
    }
}
