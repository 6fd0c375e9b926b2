/*
 * Holds a shared connecting flag that callers claim through a test-and-set getter.
 */
using UnityEngine;

public class ThinkGearMultHeatset : MonoBehaviour
{
    private static object connectingLock = new object();
    private static bool bConnecting;
    public static bool BConnecting {
        // The first read while the flag is false sets it and returns false; every later read
        // returns true until false is written back.
        get {
            lock(connectingLock)
            {
                if(!bConnecting)
                {
                    bConnecting = true;
                    return false;
                }
            }
            return true;
        }
        set {
            bConnecting = value;
        }
    }

    // Use this for initialization
    void Start () {
    }
	
    // Update is called once per frame
    void Update () {
    }
}
