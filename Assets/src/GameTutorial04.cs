/*
 * Keeps the touch button's message component off for three seconds; OnTouchGame then starts game
 * 15 with 1.0f and destroys this tutorial.
 */
using UnityEngine;
using System.Collections;

public class GameTutorial04 : MonoBehaviour {
	public BoxCollider touchGame;
	
	// Use this for initialization
	void Start () {
		touchGame.GetComponentInChildren<UIButtonMessage>().enabled = false;
		StartCoroutine(Tutorial04());
	}
	
	void OnTouchGame(){
		UInGUI.instance.GameStart(15,1.0f);
		Destroy(gameObject);
	}
	
	private IEnumerator Tutorial04(){
		yield return new WaitForSeconds(3.0f);
		touchGame.GetComponentInChildren<UIButtonMessage>().enabled = true;
	}
}
