/*
 * Adds an on-screen button that, on each press, spawns a copy of the effect prefab and preloads
 * its textures.
 */
using UnityEngine;

public class NGTest : MonoBehaviour {

    public GameObject prefabEffect;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI ()
    {
        if (GUILayout.Button("show"))
        {
            GameObject go = Instantiate(prefabEffect) as GameObject;
            NcEffectBehaviour.PreloadTexture(go);
        }
    }
}
