using UnityEngine;

/// <summary>
/// Counts time since Start and splits it into minutes, seconds and tenths: 125.37 s gives 2, 5 and
/// 3.
/// </summary>
public class ThinkgearTimeCounter : MonoBehaviour {
	public int min;
	public int sec;
	public int fraction;
	

	float timecount;
	float starttime;
	
	// Use this for initialization
	void Start () {
		starttime=Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		timecount=Time.time-starttime;
		min=(int)(timecount/60);
		sec=(int)timecount%60;
		fraction=(int)(timecount*10)%10;
	}
	
	public string toString()
	{
		// The fraction is a single tenths digit but is padded to two digits, so 125.37 s displays
		// as 02:05:03.
		return string.Format("{0:00}:{1:00}:{2:00}",min,sec,fraction);
	}
}
