/*
 * Destroys its own game object three seconds after Start, through the DestoryPaopao coroutine.
 */
using UnityEngine;
using System.Collections;

public class PaopaoFX : MonoBehaviour {
	// Use this for initialization
	void Start () {
        StartCoroutine("DestoryPaopao");
	}

    IEnumerator DestoryPaopao()
    {
        yield return new WaitForSeconds(3.0f);
        Destroy(gameObject);
    }

}
