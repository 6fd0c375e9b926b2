/*
 * Keeps its object across scene loads and, on every GUI pass, draws a fixed label near the bottom
 * centre of the screen.
 */
using UnityEngine;

public class VersionLabel : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		GUI.Label(new Rect(Screen.width/2-105, Screen.height-24, 450, 25), "TDTK version2.1 Demo by J.Doe");
	}
}
