// Stand-in for the headset plugin's ThinkGear connection class; the game only keeps fields of this type
// (ThinkGearManager.tg, tg2) and talks to the headsets through UnityThinkGear, so it carries nothing.
public class ThinkGear
{
}
