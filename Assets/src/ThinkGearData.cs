/*
 * One headset's latest reading, as ThinkGearManager keeps it: the plugin's receive messages set
 * the fields one by one, the demo feed sets them all at once through SetData, and the getters,
 * the logger and the EEG curve read them. Nothing derives zone; it holds what it is given.
 */
public class ThinkGearData
{
    public float raw;
    public int attention;
    public int meditation;
    public int blink;
    public int poorSignalValue;
    public float zone;
    public float delta;
    public float theta;
    public float lowAlpha;
    public float highAlpha;
    public float lowBeta;
    public float highBeta;
    public float lowGamma;
    public float highGamma;

    public ThinkGearData(double raw, int attention, int meditation, int blink, int poorSignal,
        float zone, float delta, float theta, float lowAlpha, float highAlpha,
        float lowBeta, float highBeta, float lowGamma, float highGamma, float spare)
    {
        SetData(raw, attention, meditation, blink, poorSignal, zone, delta, theta, lowAlpha, highAlpha,
            lowBeta, highBeta, lowGamma, highGamma, spare);
    }

    // Sets the whole reading; the callers pass ten band values, and the tenth (spare) has no
    // field, since nothing in the game reads one.
    public void SetData(double raw, int attention, int meditation, int blink, int poorSignal,
        float zone, float delta, float theta, float lowAlpha, float highAlpha,
        float lowBeta, float highBeta, float lowGamma, float highGamma, float spare)
    {
        this.raw = (float)raw;
        this.attention = attention;
        this.meditation = meditation;
        this.blink = blink;
        this.poorSignalValue = poorSignal;
        this.zone = zone;
        this.delta = delta;
        this.theta = theta;
        this.lowAlpha = lowAlpha;
        this.highAlpha = highAlpha;
        this.lowBeta = lowBeta;
        this.highBeta = highBeta;
        this.lowGamma = lowGamma;
        this.highGamma = highGamma;
    }
}
