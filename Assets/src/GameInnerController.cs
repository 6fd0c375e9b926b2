using UnityEngine;


/// <summary>
/// Static indices shared across scenes for the map and level in play.
/// </summary>
public class GameInnerController:MonoBehaviour{

	/// <summary>
	/// 当前地图编号.
	/// </summary>
	public static int currentIndexOfMap;
	/// <summary>
	/// 当前关卡序号.
	/// </summary>
	public static int currentIndexOfLevel;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
