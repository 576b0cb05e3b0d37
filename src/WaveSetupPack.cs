/// <summary>
/// Groups the setups of three waves named red, green and yellow with two flags, and lets whole
/// packs be added, subtracted and mirrored wave by wave through WaveSetup's operators.
/// </summary>
[System.Serializable]
public class WaveSetupPack
{
    public bool isEndPosition;
    public WaveSetup redWave;
    public WaveSetup greenWave;
    public WaveSetup yellowWave;
    public bool addMirroredWaveBehind;

    /// <summary>
    /// Takes the first three array entries as red, green and yellow, keeping those same objects; an
    /// array shorter than three throws, and both flags start false.
    /// </summary>
    public WaveSetupPack(WaveSetup[] waveSetups)
    {
        this.isEndPosition = false;
        this.redWave = waveSetups[0];
        this.greenWave = waveSetups[1];
        this.yellowWave = waveSetups[2];
        this.addMirroredWaveBehind = false;
    }

    public WaveSetup[] ToArray() {
        return new WaveSetup[] { redWave, greenWave, yellowWave };
    }

    public static WaveSetupPack Mirror(WaveSetupPack input, WaveSetupPack mirrorWave)
    {
        // Reflects input through mirrorWave as 2·mirror − input for each field, so a mirror speed
        // of 300 and an input of 200 give 400. The result's flags are false.
        return mirrorWave + (mirrorWave - input);
    }

    public static WaveSetupPack operator +(WaveSetupPack left, WaveSetupPack right) {
        return new WaveSetupPack(
            new WaveSetup[] { 
                left.redWave + right.redWave, 
                left.greenWave + right.greenWave,
                left.yellowWave + right.yellowWave});
    }
    public static WaveSetupPack operator -(WaveSetupPack left, WaveSetupPack right) {
        return new WaveSetupPack(
            new WaveSetup[] { 
                left.redWave - right.redWave, 
                left.greenWave - right.greenWave,
                left.yellowWave - right.yellowWave});
    }
}
