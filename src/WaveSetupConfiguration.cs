/// <summary>
/// Maps a level number to a fixed preset of three WaveSetup values. GetSetup switches on the level
/// and hands off to one private builder per level. Every builder allocates a new array of new
/// entries, so a caller can change what it gets back without altering later results. Every preset
/// sets speed to zero; presets differ only in vertical stretch, horizontal stretch and horizontal
/// offset. Nothing is stored between calls, so calls can come in any order.
/// </summary>
public class WaveSetupConfiguration {
    /// <summary>
    /// Always returns a three-element array. Levels 0 to 8 get their own preset, and any other
    /// value, such as 9 or -1, logs an error and falls back to the level 0 preset.
    /// </summary>
    public WaveSetup[] GetSetup(int level) {
        // Seeding with level 0 is what makes the default branch return a usable preset; for a
        // valid level this first array is built and then discarded.
        WaveSetup[] setup = GetLevel0Setup();
        switch (level) {
        case 0:
            setup = GetLevel0Setup();
            break;
        case 1:
            setup = GetLevel1Setup();
            break;
        case 2:
            setup = GetLevel2Setup();
            break;
        case 3:
            setup = GetLevel3Setup();
            break;
        case 4:
            setup = GetLevel4Setup();
            break;
        case 5:
            setup = GetLevel5Setup();
            break;
        case 6:
            setup = GetLevel6Setup();
            break;
        case 7:
            setup = GetLevel7Setup();
            break;
        case 8:
            setup = GetLevel8Setup();
            break;
        default:
            // Only logs, so no exception reaches the caller; the level 0 array from the start of
            // the method is still returned.
            UnityEngine.Debug.LogError("Couldn't find setup!");
            break;
        }
        return setup;
    }
    private WaveSetup[] GetLevel0Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // All offsets are zero here, so the three waves differ only by stretch.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.75f, horizontalStretchFactor = 2.5f, horizontalOffset = 0f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.1f, horizontalStretchFactor = 1f, horizontalOffset = 0f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.35f, horizontalStretchFactor = 1.75f, horizontalOffset = 0f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel1Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // Waves 0 and 2 shift in opposite directions, by 50 and -75, while wave 1 keeps level 0's
        // 0.1 and 1 stretches.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.4f, horizontalStretchFactor = 0.5f, horizontalOffset = 50f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.1f, horizontalStretchFactor = 1f, horizontalOffset = 0f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.85f, horizontalStretchFactor = 1.5f, horizontalOffset = -75f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel2Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        waves[0] = new WaveSetup { verticalStretchFactor = 0.45f, horizontalStretchFactor = 2.5f, horizontalOffset = 50f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.8f, horizontalStretchFactor = 0.6f, horizontalOffset = 75f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.125f, horizontalStretchFactor = 1.5f, horizontalOffset = -35f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel3Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        waves[0] = new WaveSetup { verticalStretchFactor = 0.8f, horizontalStretchFactor = 1.5f, horizontalOffset = 125f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.25f, horizontalStretchFactor = 2.5f, horizontalOffset = 0f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.525f, horizontalStretchFactor = 0.5f, horizontalOffset = 75f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel4Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // Same stretches as level 1, with all three waves moved to negative offsets.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.4f, horizontalStretchFactor = 0.5f, horizontalOffset = -50f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.1f, horizontalStretchFactor = 1f, horizontalOffset = -125f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.85f, horizontalStretchFactor = 1.5f, horizontalOffset = -25f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel5Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // Reuses level 3's stretches with different offsets.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.8f, horizontalStretchFactor = 1.5f, horizontalOffset = 25f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.25f, horizontalStretchFactor = 2.5f, horizontalOffset = 100f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.525f, horizontalStretchFactor = 0.5f, horizontalOffset = -75f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel6Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // Reuses level 2's stretches with offsets 75, -25 and 0.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.45f, horizontalStretchFactor = 2.5f, horizontalOffset = 75f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.8f, horizontalStretchFactor = 0.6f, horizontalOffset = -25f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.125f, horizontalStretchFactor = 1.5f, horizontalOffset = 0f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel7Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // Identical to level 0, value for value.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.75f, horizontalStretchFactor = 2.5f, horizontalOffset = 0f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.1f, horizontalStretchFactor = 1f, horizontalOffset = 0f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.35f, horizontalStretchFactor = 1.75f, horizontalOffset = 0f, speed = 0f };
        return waves;
    }
    private WaveSetup[] GetLevel8Setup() {
        WaveSetup[] waves = new WaveSetup[3];
        // All three waves share the 0.3 and 1.5 stretches and are spread only by offsets of -5, 5
        // and 0, so they nearly coincide.
        waves[0] = new WaveSetup { verticalStretchFactor = 0.3f, horizontalStretchFactor = 1.5f, horizontalOffset = -5f, speed = 0f };
        waves[1] = new WaveSetup { verticalStretchFactor = 0.3f, horizontalStretchFactor = 1.5f, horizontalOffset = 5f, speed = 0f };
        waves[2] = new WaveSetup { verticalStretchFactor = 0.3f, horizontalStretchFactor = 1.5f, horizontalOffset = 0f, speed = 0f };
        return waves;
    }
}
