using UnityEngine;
/// <summary>
/// 时间控制的旋转
/// </summary>
public class TimeCountRotation : MonoBehaviour {
    /// <summary>
    /// Seconds since Start; the angle is this multiplied by timeC, in degrees per second.
    /// </summary>
    float time;
    public float timeC;
	// Use this for initialization
	void Start () {
        time = 0;
	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        // Sets an absolute angle rather than adding to it, so the spin speed does not depend on
        // frame rate; with timeC 90 the angle is 180 after two seconds.
        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, time * timeC));
	}
}
