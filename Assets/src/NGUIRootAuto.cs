/*
 * Sizes the UI root from the screen aspect ratio and the background's width, and can activate a
 * linked parent object.
 */
using UnityEngine;

public class NGUIRootAuto : MonoBehaviour {

    public GameObject background;
    public UIRoot nGUIRoot;
    public GameObject parentsC;
    public GameObject panelAd;

    void Awake ()
    {
    }

	void Start () 
	{
	    if(nGUIRoot==null)
		   nGUIRoot=GetComponent<UIRoot>();
		float rate=Screen.height*1.0f/Screen.width;		
		// For example, a 1080×1920 screen gives a rate of 0.5625, and a background x scale of 1280
		// gives 720.
		int bgScaleY=Mathf.FloorToInt(background.transform.localScale.x*rate);
		// Setting manual, minimum and maximum height to the same value fixes the UI height.
		nGUIRoot.manualHeight=bgScaleY;
		nGUIRoot.minimumHeight=bgScaleY;
		nGUIRoot.maximumHeight=bgScaleY;
	}

    void ShowParents ()
    {
        if (parentsC != null)
            parentsC.SetActive(true);
    }
}
