/*
 * Destroys its own GameObject one second after UInGUI raises its game-start delegate, subscribing
 * in Start and unsubscribing in OnDisable when the singleton exists.
 */
using UnityEngine;
using System.Collections;

public class AutoDestoryObj : MonoBehaviour {
	
	void Start () {
		if(UInGUI.instance != null){
			UInGUI.instance.delegateOnGameStart += DelegateGameStart;
		}
	}
	
	
	
	private IEnumerator DestroyGameObj(){
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
	
	private void DelegateGameStart(){
		StartCoroutine(DestroyGameObj());
	}
	
	void OnDisable(){
		if(UInGUI.instance != null && UInGUI.instance.delegateOnGameStart != null){
			UInGUI.instance.delegateOnGameStart -= DelegateGameStart;
		}
	}
}
