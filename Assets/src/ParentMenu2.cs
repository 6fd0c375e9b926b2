/*
 * Runs the parental settings screen: the timer on/off switch, the play and rest minute sliders
 * with their lock, and a panel showing the current user. Each protected action records its kind in
 * the parent_event_click PlayerPref and opens a password panel. The panel's result comes back as a
 * SetPassOver message, whose handler clears that record, removes the panel and applies the action.
 * OnStartMenu2 must run before any handler, since it creates the config they read and write. Timer
 * changes go to the ParentManager on ThinkGearManager.
 */
using UnityEngine;

using System.Xml;  //-----put XmlDocument, XmlElement ...

/// <summary>
/// 玩家在点击设置界面的设置按钮时进入的界面。
/// </summary>
public class ParentMenu2 : MonoBehaviour
{
    public GameObject mubuSpirt;
    public GameObject passObject;
    public GameObject panelPass;
    public GameObject panelTip;

    public UISlider timeSlider;
    public UISlider restSlider;
    public UIButton btSwitch;
    public UIButton btLock;
    public UILabel lbTime;
    public UILabel lbRest;
    public UILabel lbLock;
    public UILabel lbTip;
    public UISprite uiSwitch;
    public UISprite uiLock;
    public UISprite uiLockS;

    public BoxCollider timeColl;
    public BoxCollider restColl;

    /// <summary>
    /// Minutes read from the config in OnStartMenu2, kept as text.
    /// </summary>
    private string numTime;
    private string numRest;

    private ParentConfig config;
    private ParentManager parentManager;

    public GameObject panelAge;
    public GameObject btExitCAge;
    public UILabel lbUser;

    void Start()
    {
        // Needs a GameObject named ThinkGearManager that carries ParentManager; the timer calls
        // below go through it.
        parentManager = GameObject.Find("ThinkGearManager").GetComponent<ParentManager>();
    }

    void OnEnable()
    {
        // Results from the password panel arrive as this message while the menu is enabled.
        Messenger.AddListener<string>("SetPassOver", SetPassOver);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<string>("SetPassOver", SetPassOver);  
    }

    public void OnStartMenu2()
    {
        config = new ParentConfig();

        numTime = config.GetXMLTxt("playTime", "");
        numRest = config.GetXMLTxt("restTime", "");

        string tempS = config.GetXMLTxt("isSwitch", "");

        // The lock button is usable only while the switch is on, and the sliders always start
        // locked.
        if (tempS != string.Empty && tempS == "true")
        {
            uiSwitch.spriteName = "on";
            btLock.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            uiSwitch.spriteName = "off";
            btLock.GetComponent<BoxCollider>().enabled = false;
        }

        SetTimeBg("lock");

        if (numTime != string.Empty && numRest != string.Empty)
        {
            lbTime.text = numTime;
            lbRest.text = numRest;
            // The sliders run 0 to 1 for 1 to 60 minutes: 30 minutes gives 0.5, which
            // ParentMenu2_SliderValue turns back into 30.
            timeSlider.sliderValue = float.Parse(numTime) / 60;
            restSlider.sliderValue = float.Parse(numRest) / 60;
        }
        else
        {
            // Without saved minutes the labels show the slider minimum, 1.
            lbTime.text = "1";
            lbRest.text = "1";
            timeSlider.sliderValue = 0;
            restSlider.sliderValue = 0;
        }
    }

    void OnMenuSwitch()
    {
        //----开关不可用时点击的问题
        PlayerPrefs.SetString("parent_event_click", "clickSwitch");
        //------密码专用
        passObject = GameObject.Find("ParentPanelPass(Clone)");
        // Find keeps a second password panel from opening while one is up; Instantiate gives its
        // copy the "(Clone)" suffix.
        if (passObject == null)
        {
            passObject = Instantiate(panelPass) as GameObject;
        }
    }

    void OnSetTime()
    {
        //------获得时间设置值
        if (uiLockS.spriteName == "unlock")
        {
            // The lock sprite name doubles as the lock state. When unlocked, the label values are
            // saved, the times are relocked and the timer restarts with the new minutes.
            config.UpdateXML("playTime", lbTime.text, "");
            config.UpdateXML("restTime", lbRest.text, "");

            SetTimeBg("lock");
            parentManager.SetTimeByDateTime();
        }
        else
        {
            //------开关不可用时点击的问题
            PlayerPrefs.SetString("parent_event_click", "clickSetTime");
            //------密码专用
            passObject = GameObject.Find("ParentPanelPass(Clone)");

            if (passObject == null)
            {
                passObject = Instantiate(panelPass) as GameObject;
            }
        }
    }

    void OnChangeAge()
    {
        //------开关不可用时点击的问题
        PlayerPrefs.SetString("parent_event_click", "clickCAge");
        //------密码专用
        passObject = GameObject.Find("ParentPanelPass(Clone)");
        if (passObject == null)
        {
            passObject = Instantiate(panelPass) as GameObject;
        }
    }

    void OnExitCAge()
    {
        PlayerPrefs.SetString("parent_event_click", "");
        btExitCAge.SetActive(false);
        panelAge.SetActive(false);
    }       

    //---------接收来自ParentPass中发出的消息,当前通知是：输入密码正确-------
    void SetPassOver(string value)
    {
        // Each branch clears the recorded action and removes the password panel before acting on
        // the result.
        if (value == "parent_setpass")
        {
            //----开关不可用时点击的问题
            PlayerPrefs.SetString("parent_event_click", "");

            //----密码设置完成后直接将开关设置为开启状态
            config.UpdateXML("isSwitch", "true", "");

            passObject = GameObject.Find("ParentPanelPass(Clone)");
            if (passObject != null)
            {
                Destroy(passObject);
            }
            panelTip.SetActiveRecursively(true);
            lbTip.text = Localization.instance.Get("parentTimePassSetOk");

            uiSwitch.spriteName = "on";
            SetTimeBg("unlock");
        }
        else if (value == "parent_passright_SetTime")
        {
            PlayerPrefs.SetString("parent_event_click", "");

            passObject = GameObject.Find("ParentPanelPass(Clone)");
            if (passObject != null)
            {
                Destroy(passObject);
            }

            if (mubuSpirt.active)
            {
                mubuSpirt.SetActiveRecursively(false);
            }

            if (uiLockS.spriteName == "lock")
            {
                SetTimeBg("unlock");
            }
        }
        else if (value == "parent_passright_Switch")
        {
            //----开关不可用时点击的问题
            PlayerPrefs.SetString("parent_event_click", "");

            passObject = GameObject.Find("ParentPanelPass(Clone)");
            if (passObject != null)
            {
                Destroy(passObject);
            }

            if (mubuSpirt.active)
            {
                mubuSpirt.SetActiveRecursively(false);
            }

            // The switch sprite name is the switch state: off turns on, saves "true" and starts a
            // new cycle; on turns off, saves "false", locks the times and stops the monitor.
            if (uiSwitch.spriteName == "off")
            {
                uiSwitch.spriteName = "on";
                config.UpdateXML("isSwitch", "true", "");
                SetTimeBg("unlock");
                parentManager.SetTimeByDateTime();
            }
            else if (uiSwitch.spriteName == "on")
            {
                uiSwitch.spriteName = "off";
                config.UpdateXML("isSwitch", "false", "");               
                SetTimeBg("lock");
                btLock.GetComponent<BoxCollider>().enabled = false;
                parentManager.StopTimeMonitor();
            }
        }
        else if (value == "parent_passright_UnlockTime")
        {
            //----开关不可用时点击的问题
            PlayerPrefs.SetString("parent_event_click", "");

            passObject = GameObject.Find("ParentPanelPass(Clone)");
            if (passObject != null)
            {
                Destroy(passObject);
            }
        }
        else if (value == "parent_passright_CAge")
        {
            //----开关不可用时点击的问题
            PlayerPrefs.SetString("parent_event_click", "");

            passObject = GameObject.Find("ParentPanelPass(Clone)");
            if (passObject != null)
            {
                Destroy(passObject);
            }

            panelAge.SetActiveRecursively(true);
            lbUser.text = config.GetXMLTxt("currentUser", "");
        }

            //---取消页面的话单独收取---
        else if (value == "parent_cancel")
        {
            //-----以下判断是当点开密码设置时，如果储存没有正常密码则清空储存中的密码值
            if (PlayerPrefs.GetString("parent_event_click") == "clickSwitch" && PlayerPrefs.GetString("parent_firstPass") != PlayerPrefs.GetString("parent_secondPass"))
            {
                // Cancelling the switch flow while the two stored passwords differ clears both, so
                // a half-set password is not kept.
                PlayerPrefs.SetString("parent_firstPass", string.Empty);
                PlayerPrefs.SetString("parent_secondPass", string.Empty);
            }
            //----清除储存
            PlayerPrefs.SetString("parent_event_click", "");

            passObject = GameObject.Find("ParentPanelPass(Clone)");
            if (passObject != null)
            {
                Destroy(passObject);
            }

            if (mubuSpirt.active)
            {
                mubuSpirt.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Only "unlock" and "lock" change anything. Unlocking enables the sliders and the lock button;
    /// locking disables only the sliders and leaves the lock button as it was.
    /// </summary>
    void SetTimeBg(string value)
    {
        if (value == "unlock")
        {
            timeColl.enabled = true;
            restColl.enabled = true;

            btLock.GetComponent<BoxCollider>().enabled = true;
            uiLock.spriteName = "2di";
            uiLockS.spriteName = "unlock";
            lbLock.text = Localization.instance.Get("parentTimeLock");
        }

        if (value == "lock")
        {
            uiLock.spriteName = "4di";
            uiLockS.spriteName = "lock";
            lbLock.text = Localization.instance.Get("parentTimeUnLock");

            //-------------锁定时时间滑杆不可用的问题
            timeColl.enabled = false;
            restColl.enabled = false;
        }
    }
}

/// <summary>
/// Goes on a slider's label object and maps slider positions 0 to 1 onto whole minutes 1 to 60; 0.5
/// gives 30, since 30.5 is cut down.
/// </summary>
public class ParentMenu2_SliderValue : MonoBehaviour
{
    void Start()
    {

    }

    void OnSliderChange(float val)
    {
        gameObject.GetComponent<UILabel>().text = ((int)(val * 59 + 1)).ToString();
    }
}
