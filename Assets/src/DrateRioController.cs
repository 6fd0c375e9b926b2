/*
 * Drives NGUI login panels and holds the session fields and service settings for a remote login
 * and log service. Awake parses gameId. Start looks up the panels, inputs and labels by name,
 * destroys the panel objects and disables the component, then, if isUseXML is set, replaces the
 * game id and both URLs with values from DrateRioSetting. ShowLogionUI and CloseLogionUI slide the
 * panels in and out with TweenPosition. The tween finish callbacks reset the shown flags and clear
 * ThinkGearManager.instance.isWindowExisted, which serves as a shared lock so that only one window
 * is open at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using Assets;

public class DrateRioController : MonoBehaviour
{
    public string gameName;
    public string gameId;
    public LayerMask thinkGearCameraMask;
    Guid uID;
    Guid uGameId;
    bool isLoginSuccess = false;
    bool isPostSuccess = false;
    bool isDebug = false;
    GameObject drateRioPanel;
    GameObject drateRioLoginedPanel;
    GameObject loginBtn;
    bool isShowLoginBtn;
    UILabel warnningText;
    bool isShowLoginUI = false;
    bool isShowLoginOutUI = false;
    UIInput inputNameText;
    UIInput inputPasswordText;
    UILabel loginOutShowNameText;
    bool isComfirming = false;
    UICheckbox rememberTB;
    UILabel drateRioConnecttingState;
    UILabel drateRioConnectBtnLabel;
    string gameLogURL = "http://203.0.113.10:94/GameLog.aspx";
    string gameLoginURL = "http://203.0.113.10:94/GameLogin.aspx";
    string uName = "player";
    string uPassword = "000000";

    /// <summary>
    /// When true, Start overrides the inspector game id and the URL fields with values read from
    /// the XML settings file.
    /// </summary>
    public bool isUseXML = false;
    DrateRioSetting drateRioSetting;

    /// <summary>
    /// Awake runs before Start, so gameId must already hold a Guid string set in the inspector. An
    /// empty or malformed value makes the Guid constructor throw.
    /// </summary>
    void Awake()
    {
        uGameId = new Guid(gameId);
    }

    /// <summary>
    /// Each lookup assumes that the named object or child exists. If one is missing, Find or
    /// FindChild returns null and the chained call throws.
    /// </summary>
    void Start()
    {
        
        drateRioPanel = GameObject.Find("DrateRioLogin Panel");
        drateRioLoginedPanel = GameObject.Find("DrateRioLogined Panel");
        loginOutShowNameText = drateRioLoginedPanel.transform.FindChild("Label Logined Name").GetComponent<UILabel>();
        inputNameText = drateRioPanel.transform.FindChild("Input Name").GetComponent<UIInput>();
        inputPasswordText = drateRioPanel.transform.FindChild("Input Password").GetComponent<UIInput>();
        rememberTB = drateRioPanel.transform.FindChild("Checkbox Remember").GetComponent<UICheckbox>();
        loginBtn = drateRioPanel.transform.FindChild("Button Login").gameObject;
        warnningText = GameObject.Find("Draterio LoginLabel Warnning").GetComponent<UILabel>();
        drateRioConnectBtnLabel = GameObject.Find("Button DrateRio").transform.FindChild("Label").GetComponent<UILabel>();
        drateRioConnecttingState = GameObject.Find("DrateRio Connectting State").GetComponent<UILabel>();

        //destroy unneccessary 3d objects of DrateRio
        Destroy(drateRioConnectBtnLabel.gameObject.transform.parent.gameObject);
        Destroy(drateRioConnecttingState.gameObject);
        Destroy(drateRioPanel.gameObject);
        Destroy(drateRioLoginedPanel.gameObject);
        enabled = false;

        // DrateRioSetting loads or creates its file inside its constructor, so the values can be
        // read on the next line. They replace the id that Awake parsed.
        if (isUseXML)
        {
            drateRioSetting = new DrateRioSetting();
            uGameId = new Guid(drateRioSetting.gameSettingConfig.gameID);
            gameLogURL = drateRioSetting.gameSettingConfig.gameLogURL;
            gameLoginURL = drateRioSetting.gameSettingConfig.gameLoginURL;
        }
    }

    public void DrateRioLogin(string name, string password)
    {
    }

    public void DrateRioPostGameLog(List<MacroXp.MacroLogDetails> logDetails)
    {
    }

    public bool IsLoginSuccess { get { return isLoginSuccess; } }
    public bool IsPostSuccess { get { return isPostSuccess; } }

    public string GetUserName()
    {
        return uName;
    }

    /// <summary>
    /// Returns at once if another window holds the shared flag, and otherwise claims it. The two
    /// branches test opposite values of isLoginSuccess, so at most one of them runs. The login
    /// branch also starts CheckingInputLabel, which DisableDrateRioPanel later stops.
    /// </summary>
    void ShowLogionUI()
    {
        if (ThinkGearManager.instance.isWindowExisted)
            return;
        ThinkGearManager.instance.isWindowExisted = true;

        if (isShowLoginUI == false && isLoginSuccess == false)
        {
            drateRioPanel.SetActiveRecursively(true);
            AutoCompleteUserInfo();
            TweenPosition.Begin(drateRioPanel, 0.5f, new Vector3(0, 0, 0));
            isShowLoginUI = true;
            StartCoroutine("CheckingInputLabel");
        }
        if (isShowLoginOutUI == false && isLoginSuccess == true)
        {
            drateRioLoginedPanel.SetActiveRecursively(true);
            loginOutShowNameText.text = uName;
            TweenPosition.Begin(drateRioLoginedPanel, 0.5f, new Vector3(0, 0, 0));
            isShowLoginOutUI = true;
        }
    }

    /// <summary>
    /// Slides each shown panel 500 units up over 0.5 seconds and names a method on this object for
    /// the tween to call when it finishes. The flags and the window lock are cleared in that
    /// method, not here, so a panel counts as shown until its slide ends.
    /// </summary>
    void CloseLogionUI()
    {
        if (isShowLoginUI == true)
        {
            TweenPosition tpOfLoginPanel = TweenPosition.Begin(drateRioPanel, 0.5f, new Vector3(0, 500, 0));
            tpOfLoginPanel.eventReceiver = gameObject;
            tpOfLoginPanel.callWhenFinished = "DisableDrateRioPanel";
        }
        if (isShowLoginOutUI == true)
        {
            TweenPosition tpOfLoginedPanel = TweenPosition.Begin(drateRioLoginedPanel, 0.5f, new Vector3(0, 500, 0));
            tpOfLoginedPanel.eventReceiver = gameObject;
            tpOfLoginedPanel.callWhenFinished = "DisableDrateRioLoginPanel";
        }
    }

    void DisableDrateRioLoginPanel()
    {
        isShowLoginOutUI = false;
        drateRioLoginedPanel.SetActiveRecursively(false);
        ThinkGearManager.instance.isWindowExisted = false;
    }
    /// <summary>
    /// StopCoroutine by name works here only because ShowLogionUI started the coroutine with the
    /// same string.
    /// </summary>
    void DisableDrateRioPanel()
    {
        isShowLoginUI = false;
        isComfirming = false;
        drateRioPanel.SetActiveRecursively(false);
        ThinkGearManager.instance.isWindowExisted = false;
        StopCoroutine("CheckingInputLabel");
    }
    /// <summary>
    /// isComfirming lets only the first call through until the login panel has slid away.
    /// </summary>
    void DoLogin()
    {
        if (isComfirming == false)
        {
            DrateRioLogin(inputNameText.text, inputPasswordText.text);
            isComfirming = true;
            CloseLogionUI();
        }
    }

    void SaveUserInfo()
    {

    }
    /// <summary>
    /// Clears the session fields and both input boxes, sets the connect button label back to white
    /// "NET" and slides the open panels away. uID becomes an empty Guid.
    /// </summary>
    void LoginOut()
    {
        isLoginSuccess = false;
        uName = string.Empty;
        uPassword = string.Empty;
        uID = new Guid();
        drateRioConnectBtnLabel.text = "NET";
        drateRioConnectBtnLabel.color = new Color(1, 1, 1, 1);
        inputNameText.text = string.Empty;
        inputPasswordText.text = string.Empty;
        CloseLogionUI();
    }

    void AutoCompleteUserInfo()
    {
    }

    /// <summary>
    /// Fades the warning label to opaque red over 0.5 seconds. DisableWarnningText fades to the
    /// same red at zero alpha, so the text hides without a change of hue.
    /// </summary>
    void ShowWarnningText()
    {
        Color finalColor = new Color(1, 0, 0, 1);
        TweenColor.Begin(warnningText.gameObject, 0.5f, finalColor);
    }

    void DisableWarnningText()
    {
        Color finalColor = new Color(1, 0, 0, 0);
        TweenColor.Begin(warnningText.gameObject, 0.5f, finalColor);
    }

    /// <summary>
    /// Polls every half second while the login panel is shown. The login button is scaled to 1 only
    /// when the name and the password each have at least 6 characters, and to 0 otherwise; a
    /// 5-character password, for example, keeps it hidden.
    /// </summary>
    IEnumerator CheckingInputLabel()
    {
        while (isShowLoginUI == true)
        {
            if (inputNameText.text.Length >= 6 && inputPasswordText.text.Length >= 6)
            {
                loginBtn.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                loginBtn.transform.localScale = new Vector3(0, 0, 0);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Picks the config path under persistentDataPath on Android and iOS and under dataPath on
    /// other platforms, then loads it in the constructor.
    /// </summary>
    [XmlRoot("DrateRioSetting", IsNullable = false)]
    public class DrateRioSetting
    {
        FileInfo gameSettingFile;
        string gameSettingPath = "/Config/DrateRioSetting.xml";
        string[] defaultItems = { "00000000-0000-0000-0000-000000000000", "http://203.0.113.10:94/GameLog.aspx", "http://203.0.113.10:94/GameLogin.aspx" };

        public DrateRioSettingStruct gameSettingConfig;

        public DrateRioSetting()
        {
            if (Application.platform == RuntimePlatform.Android|| Application.platform == RuntimePlatform.IPhonePlayer)
            {
                   gameSettingFile = new FileInfo(Application.persistentDataPath + gameSettingPath);
            }
            else
            {
                 gameSettingFile = new FileInfo(Application.dataPath + gameSettingPath);
            }
             LoadGameSettings();
        }

        /// <summary>
        /// If the file is missing, creates the Config folder when needed, fills gameSettingConfig
        /// from defaultItems in the order id, log URL, login URL, and writes that as XML so the
        /// next run reads it back. Otherwise it deserializes the existing file.
        /// </summary>
        void LoadGameSettings()
        {
            if (!gameSettingFile.Exists)
            {
                   DirectoryInfo configDir;
                    if (Application.platform == RuntimePlatform.Android|| Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                           configDir = new DirectoryInfo(Application.persistentDataPath + "/Config");
                    }
                    else
                    {
                           configDir = new DirectoryInfo(Application.dataPath + "/Config");
                    }
                    if (!configDir.Exists) configDir.Create();

                    gameSettingConfig = new DrateRioSettingStruct(defaultItems[0], defaultItems[1], defaultItems[2]);

                    XmlSerializer seriailizer = new XmlSerializer(typeof(DrateRioSettingStruct));
                    TextWriter fileStream = new StreamWriter(gameSettingFile.FullName);
                    seriailizer.Serialize(fileStream, gameSettingConfig);
                    fileStream.Close();
            }
            else
            {
                   XmlSerializer deserializer = new XmlSerializer(typeof(DrateRioSettingStruct));
                    FileStream fs = new FileStream(gameSettingFile.FullName, FileMode.Open, FileAccess.Read);
                    try
                    {
                        gameSettingConfig = (DrateRioSettingStruct)deserializer.Deserialize(fs);
                    }
                    finally
                    {
                        fs.Close();
                    }
            }
        }
    }

    /// <summary>
    /// Maps each field to its own XML element name. XmlSerializer needs the parameterless
    /// constructor to build the object when it reads the file.
    /// </summary>
    [XmlRoot("DrateRioSettingStruct", IsNullable = false)]
    public class DrateRioSettingStruct
    {
        [XmlElement("GameID")]
        public string gameID = string.Empty;
        [XmlElement("LogURL")]
        public string gameLogURL = string.Empty;
        [XmlElement("LoginURL")]
        public string gameLoginURL = string.Empty;

        public DrateRioSettingStruct() { }
        public DrateRioSettingStruct(string id, string logURL, string loginURL)
        {
            gameID = id;
            gameLogURL = logURL;
            gameLoginURL = loginURL;
        }
    }
}
