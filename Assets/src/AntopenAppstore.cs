/*
 * Holds a URL that OpenAppstore opens outside the Unity editor; Close destroys this object's whole
 * GameObject.
 */
using UnityEngine;

public class AntopenAppstore : MonoBehaviour {
    public static AntopenAppstore instance;
    public string url = "http://www.vendor.example/";
    void Start() {

    }
    void Close() {
        Destroy(this.gameObject);
    }
    void OpenAppstore() {
        if (Application.isEditor == false) {
            Application.OpenURL(url);
        }
    }
}
