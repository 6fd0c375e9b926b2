/*
 * Chooses between the unlock panel and the password panel from the parent_event_click preference,
 * and handles quitting or moving from unlock to password entry.
 */
using UnityEngine;

public class ParentTimeOut : MonoBehaviour {

    public GameObject panelPass;
    public GameObject panelUnlock;

	// Use this for initialization
	void  Start () {
        
        if (PlayerPrefs.GetString("parent_event_click") == string.Empty ||
            PlayerPrefs.GetString("parent_event_click") == "clickUnlockTime")
        {
            panelUnlock.SetActiveRecursively(true);
            panelPass.SetActiveRecursively(false);

        }
        else
        {
            panelUnlock.SetActiveRecursively(false);
            panelPass.SetActiveRecursively(true);
        }
	}
    private void OnExitApp()
    {
        PlayerPrefs.SetString("parent_event_click", string.Empty);
        Application.Quit();
    }

    private void OnUnlockApp()
    {
        // ParentTypeCode reads this value: a correct password then closes the password panel and
        // calls SetTimeByDateTime.
        PlayerPrefs.SetString("parent_event_click", "clickUnlockTime");
        panelPass.SetActiveRecursively(true);
    }

}
