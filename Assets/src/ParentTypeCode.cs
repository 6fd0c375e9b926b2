/*
 * Handles one key of a four-digit parent password pad; each key carries this script and is
 * recognised by its GameObject name. Passwords are kept in PlayerPrefs. An empty parent_firstPass
 * means a new password is being set, and an empty parent_secondPass means it is being confirmed.
 * With both set, an entry is checked against parent_firstPass, and the parent_event_click
 * preference decides which SetPassOver broadcast or action a correct password triggers.
 */
using UnityEngine;

public class ParentTypeCode : MonoBehaviour {

    public UILabel labelPass;
    
    UILabel labelToolTip;

    string firstPass;
    string secondPass;

    ParentManager parentManager;

	// Use this for initialization
	void  Start () {
        // Found by object name. The unlock path calls SetTimeByDateTime on it.
        parentManager = GameObject.Find("ThinkGearManager").GetComponent<ParentManager>();

        labelToolTip = GameObject.Find("PanelPassword/lbToolTip").GetComponent<UILabel>();
       
        if (PlayerPrefs.GetString("parent_firstPass") == string.Empty)
        {
            labelToolTip.text = Localization.instance.Get("parentTimePassSet");

        }
        else
        {
            labelToolTip.text = Localization.instance.Get("parentTimePassInput");
        }
	}
	
	void  OnClick () 
    {
        // The entry length comes from the label itself, so the label text is the only record of
        // the digits typed.
        int num = labelPass.text.Length;
        switch (this.gameObject.name)
        {
            case "Button0":
                labelPass.text += "0";
                num++;
                break;
            case "Button1":
                labelPass.text += "1";
                num++;
                break;
            case "Button2":
                labelPass.text += "2";
                num++;
                break;
            case "Button3":
                labelPass.text += "3";
                num++;
                break;
            case "Button4":
                labelPass.text += "4";
                num++;
                break;
            case "Button5":
                labelPass.text += "5";
                num++;
                break;
            case "Button6":
                labelPass.text += "6";
                num++;
                break;
            case "Button7":
                labelPass.text += "7";
                num++;
                break;
            case "Button8":
                labelPass.text += "8";
                num++;
                break;
            case "Button9":
                labelPass.text += "9";
                num++;
                break;
            case "ButtonX":
                // Backspace drops the last character and does nothing on an empty entry.
                if (num != 0)
                {
                    num--;
                    labelPass.text = labelPass.text.Substring(0, num);
                }
                break;
            // Cancel clears the entry and broadcasts parent_cancel. If the broadcast throws, the
            // click state is cleared and the password panel clone is destroyed directly.
            case "ButtonSpace":
                labelPass.text = string.Empty;
                num = 0;
                try
                {
                    Messenger.Broadcast<string>("SetPassOver", "parent_cancel");
                }
                catch
                {
                    PlayerPrefs.SetString("parent_event_click", string.Empty);
                    GameObject old = GameObject.Find("ParentPanelPass(Clone)");
                    if (old != null)
                    {
                        Destroy(old);
                    }
                }
                break;
        }

        // Setup stage: after the fourth digit, the entry is stored as parent_firstPass and the
        // prompt asks for it again.
        if (PlayerPrefs.GetString("parent_firstPass") == string.Empty)
        {
            labelToolTip.text = Localization.instance.Get("parentTimePassSet");
            
            if (num == 4)
            {
                PlayerPrefs.SetString("parent_firstPass", labelPass.text);
                labelPass.text = string.Empty;
                num = 0;
                labelToolTip.text = Localization.instance.Get("parentTimePassSetAgain");
                
            }
        }
        else if (PlayerPrefs.GetString("parent_secondPass") == string.Empty)
        {
            // Confirm stage: a match stores parent_secondPass and broadcasts parent_setpass. A
            // mismatch clears both keys, which sends the next entry back to setup. For example,
            // 1234 then 1243 resets, while 1234 twice completes setup.
            if (num == 4)
            {
                if (labelPass.text == PlayerPrefs.GetString("parent_firstPass"))
                {
                    PlayerPrefs.SetString("parent_secondPass", labelPass.text);
                    Messenger.Broadcast<string>("SetPassOver", "parent_setpass");
                    
                    
                }
                else
                {
                    PlayerPrefs.SetString("parent_firstPass", string.Empty);
                   
                    PlayerPrefs.SetString("parent_secondPass", string.Empty);
                    labelToolTip.text = Localization.instance.Get("parentTimePassReset");
                    
                }
                labelPass.text = string.Empty;
                num = 0;
            }
        }
        else
        {
            labelToolTip.text = Localization.instance.Get("parentTimePassInput");
            
            // Check stage: a match dispatches on parent_event_click, either to a broadcast or, for
            // clickUnlockTime, to destroying the panel and resetting the time through
            // parentManager. An unrecognised value returns before the entry is cleared. A mismatch
            // shows the error prompt.
            if (num == 4)
            {
                if (labelPass.text == PlayerPrefs.GetString("parent_firstPass"))
                {
                    if (PlayerPrefs.GetString("parent_event_click") == "clickSwitch")
                    {
                        Messenger.Broadcast<string>("SetPassOver", "parent_passright_Switch");
                    }
                    else if (PlayerPrefs.GetString("parent_event_click") == "clickSetTime")
                    {
                        Messenger.Broadcast<string>("SetPassOver", "parent_passright_SetTime");
                    }
                    else if (PlayerPrefs.GetString("parent_event_click") == "clickUnlockTime")
                    {
                        GameObject old = GameObject.Find("ParentPanelPass(Clone)");
                        if (old != null)
                        {
                            Destroy(old);
                        }
                        parentManager.SetTimeByDateTime();
                    }
                    else if (PlayerPrefs.GetString("parent_event_click") == "clickCAge")
                    {
                        Messenger.Broadcast<string>("SetPassOver", "parent_passright_CAge");
                    }
                    else
                    {
                        return;
                    }
                }
                else
                { 
                    labelToolTip.text = Localization.instance.Get("parentTimePassError");
                }
                labelPass.text = string.Empty;
                num = 0;
            }
        }
	}
}
