using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
///  this script is use for log brain data during the game.
///  just attention! you should add details that you want to log and see it!
///  and don't forget attached this script with headsetManager Gameobject in 
///  the game you want to log brain data
///  
///  if you want to use it easily ,you need to read  the followings:
///  
///  define a 'HeadsetLogger' variation -> 
///      this script is a singleton script
///      
///      by using HeadsetLogger.instance.xxx to  operate details in this script.
///      
/// then  use 'Save()' & 'Load()' function to save/load brain data from local
/// </summary>
/// 
[RequireComponent(typeof(ThinkGearManager))]
[RequireComponent(typeof(DrateRioController))]
[RequireComponent(typeof(MacroXp))]
public class HeadsetLogger : MonoBehaviour
{
    /// <summary>
    /// Seconds of good signal between two logged samples.
    /// </summary>
    private const float logTimeGap = 1.0f;

    public static HeadsetLogger instance; // singleton instance of HeadsetLogger

    private ThinkGearManager tgm; // check with ThinkGear signal quality
    private bool isDebug = false; // debug mode

    private string logFile = string.Empty; // file name of current brain data going to save or load

    private float timer = 0.0f; // total delta time combining with delta logTimeGap
    private float previousTime = 0.0f; // previous Time

    [HideInInspector]
    public float timeLine = 0.0f; // current record Time moment

    private bool hasInitialized = false; // memorize whether this script has initialized or not ?

    private bool sendB = false;

    private DrateRioController drateRioController; //游戏结束参数

    private int levelNum = 0;
    [HideInInspector]
    public string gameStatus = string.Empty;
    [HideInInspector]
    public string gameLevel = string.Empty;
    [HideInInspector]
    public string attentionGoal = "0";

    /// <summary>
    /// While paused, time is not added to timer, but previousTime is still moved forward, so the
    /// pause gap is never counted.
    /// </summary>
    private bool isPauseLogging = false;

    const string playerDataPath = "/UserFile/BrainData/";

    #region define how to record brain data !

    // you can see what details that would log everytime.
    private List<MacroXp.MacroLogDetails> macroLogDetails = null;

    private MacroXp.MacroXp_TYPE macroXpType = MacroXp.MacroXp_TYPE.generalBrain;

    public delegate void DelegateRecord(float att, float med, int type);
    public DelegateRecord delegateRecord;
    #endregion 

    #region save player
    public bool isNeedSaveInLocal = false; // need save brain data into local disk? ( saved file is a xml file )
    private string fileName = string.Empty;
    private string name = string.Empty;
    private string newName = string.Empty;

    private FileInfo playerFile = null;

    //saved brain data file in local
    [System.Serializable]
    [XmlRoot("BrainData", IsNullable = true)]
    public class BrainData
    {
        [XmlElement("BrainPoint")]
        [SerializeField]
        public MacroXp.MacroLogDetails[] details;
    }

    private BrainData xmlData;

    #endregion

    // Use this for initialization
    void Start()
    {
        instance = this;
        drateRioController = GetComponent<DrateRioController>();
        tgm = FindObjectOfType(typeof(ThinkGearManager)) as ThinkGearManager;
    }

    // this function is use for start recording brain data !
    // call 'PauseLog()' / 'ResumeLog()' when you want to stop/go recording anytime you do!;
    public void StartLog(int level)
    {
        // A second StartLog with no StopLog resets the session first, so the logging coroutine
        // never runs twice.
        if (hasInitialized)
        {
            if (isDebug)
                Debug.Log("You have not stop before startlog again.");

            StopLog();
        }

        levelNum = level;

        Initialize();

        // Started by name so StopLog can stop it by name.
        StartCoroutine("HeadsetLoggingUpdate");
    }

    // this function is use for stop recording brain data !
    public void StopLog()
    {
        logFile = string.Empty;
        gameStatus = string.Empty;
        gameLevel = string.Empty;
        attentionGoal = "0";

        timeLine = 0.0f;
        hasInitialized = false;
        // timer is not reset here, so leftover time from before is carried into the next session.
        StopCoroutine("HeadsetLoggingUpdate");
    }

    // this function is use for pause recording brain data !
    public void PauseLog()
    {
        isPauseLogging = true;
    }

    // this function is use for resume recording brain data!
    public void ResumeLog()
    {
        isPauseLogging = false;
    }

    void OnApplicationQuit()
    {
    }

    // initialize function is just run when you call 'startLog'
    void Initialize()
    {
        hasInitialized = true;
        isPauseLogging = false;
        // The session's time counts from now, not from the app's start or the last StopLog.
        previousTime = Time.realtimeSinceStartup;

        // The list is cleared, not replaced, so whoever holds it through MacroLogDetails sees it
        // emptied.
        if (macroLogDetails != null)
        {
            macroLogDetails.Clear();
        }
        else if (macroLogDetails == null)
        {
            macroLogDetails = new List<MacroXp.MacroLogDetails>();
        }
    }

    void Update()
    {
    }

    IEnumerator HeadsetLoggingUpdate()
    {
        while(hasInitialized) // log continue util been told to stop.
        {
            // Quality 0 means a good signal; with any other value no time is counted, because
            // previousTime still moves forward below.
            if (tgm.GetWave_quality() == 0) // state the good effect for fetching brain data
            {
                if (!isPauseLogging) // can be paused at any time if you do.
                {
                    // Real time is used, so time scale and pause do not change the one-second
                    // pace.
                    timer += (Time.realtimeSinceStartup - previousTime);

                    // Only strictly more than a second triggers a sample; the whole accumulated
                    // timer, not just one second, goes into timeLine.
                    if (timer > logTimeGap)
                    {
                        // logging a log data..
                        timeLine += timer;
                        timer = 0.0f;

				        MacroXp.MacroLogDetails details = new MacroXp.MacroLogDetails();
				        // Progress values are scaled by 100, giving the recorded readings.
				        details.att = tgm.GetProgressAtt() * 100;
				        details.med = tgm.GetProgressMed() * 100;

                        // default means this is general brain data without any vary.
                        details.mode = macroXpType;

                        // put this log data into details list.
                        macroLogDetails.Add(details);

                        // Listeners get each sample as it is logged, with the mode passed as an
                        // int.
                        if(delegateRecord != null) delegateRecord.Invoke(details.att, details.med, (int)macroXpType);
                    }
                }
            }

            // Runs on every frame, whether logged, paused or with a bad signal, so the next delta
            // covers only one frame.
            previousTime = Time.realtimeSinceStartup;
            yield return null;
        }
    }

    #region set or get property
    public int LevelNum
    {
        set { levelNum = value; }
    }

    public MacroXp.MacroXp_TYPE MacroXpType
    {
        set { macroXpType = value; }
    }

    public MacroXp.MacroXp_TYPE GetMacroType()
    {
        return macroXpType;
    }

    public List<MacroXp.MacroLogDetails> MacroLogDetails
    {
        get { return macroLogDetails; }
    }

    public void SetMacroLogDetails(List<MacroXp.MacroLogDetails> iDetails)
    {
        // Stores the caller's list itself, so later logging or Clear changes that list.
        macroLogDetails = iDetails;
    }
    #endregion

    // make sure this script is still logging brain data
    public bool CheckLoggerWorking()
    {
        if (hasInitialized && tgm.GetWave_quality() == 0 && !isPauseLogging)
            return true;
        return false;
    }

    #region save brain SaveData

    // save Brain data file which saved in local disk!
    public bool Save(string name)
    {
        // Save needs StartLog or Load to have made the list first; an empty list still saves a
        // file with no points.
        if (macroLogDetails == null)
        {
            Debug.Log("you havenot startLog -> stopLog ,so you cant try to save brain data!");
            return false;
        }

        // LoadPlayer fills xmlData when the file exists, but that content is then replaced by the
        // current list, so saving always overwrites.
        if (!LoadPlayer(name)) // check if this logFile 'name' is not exist, then create a new file with the name 'name'
        {
            xmlData = new BrainData();
            xmlData.details = new MacroXp.MacroLogDetails[macroLogDetails.Count];
            for (int i = 0; i < macroLogDetails.Count; ++i)
            {
                MacroXp.MacroLogDetails data = new MacroXp.MacroLogDetails();
                data.att = macroLogDetails[i].att;
                data.med = macroLogDetails[i].med;
                data.mode = macroLogDetails[i].mode;

                xmlData.details[i] = data;
            }

            // A new file is written by CreatePlayer; an existing one by SavePlayer, which needs
            // the file to be there.
            return CreatePlayer(name) != null;
        }

        // save current brain data into the file which has the name 'name'
        xmlData = new BrainData();
        xmlData.details = new MacroXp.MacroLogDetails[macroLogDetails.Count];
        for (int i = 0; i < macroLogDetails.Count; ++i)
        {
            MacroXp.MacroLogDetails data = new MacroXp.MacroLogDetails();
            data.att = macroLogDetails[i].att;
            data.med = macroLogDetails[i].med;
            data.mode = macroLogDetails[i].mode;

            xmlData.details[i] = data;
        }

        return SavePlayer(name);
    }

    // load brain data file in local disk !
    public bool Load(string name)
    {
        if (LoadPlayer(name))
        {
            if (macroLogDetails != null)
                macroLogDetails.Clear();
            else
                macroLogDetails = new List<MacroXp.MacroLogDetails>();

            // A file saved from an empty list holds no points, which reads back as no array.
            if (xmlData.details == null)
                xmlData.details = new MacroXp.MacroLogDetails[0];

            for (int i = 0; i < xmlData.details.Length; ++i)
            {
                MacroXp.MacroLogDetails data = new MacroXp.MacroLogDetails();
                data.att = xmlData.details[i].att;
                data.med = xmlData.details[i].med;
                data.mode = xmlData.details[i].mode;

                macroLogDetails.Add(data);
            }

            return true;
        }

        return false;
    }

    BrainData CreatePlayer(string name)
    {
        // Outside the editor it writes to persistentDataPath; in the editor it writes under the
        // Assets folder.
        if (!Application.isEditor)
            playerFile = new FileInfo(Application.persistentDataPath + playerDataPath + name + ".xml");

        else
            playerFile = new FileInfo(Application.dataPath + playerDataPath + name + ".xml");
        Debug.Log(playerFile);
        if (playerFile.Exists == false)
        {
            DirectoryInfo di;
            if (!Application.isEditor)
                di = new DirectoryInfo(Application.persistentDataPath + playerDataPath);
            else
                di = new DirectoryInfo(Application.dataPath + playerDataPath);

            // Create makes every missing folder on the path.
            if (di.Exists == false)
            {
                di.Create();
            }

            if (xmlData == null)
            {
                Debug.Log("error when create xml files,because the xmlData is NULL");
                return null;
            }

            XmlSerializer xmlSeria = new XmlSerializer(typeof(BrainData));
            TextWriter tw = new StreamWriter(playerFile.FullName);
            xmlSeria.Serialize(tw, this.xmlData);
            tw.Close();
            return this.xmlData;
        }
        else
        {
            Debug.Log("the player " + name + " , that you want to create is always exist! do you forget to delete this ? ");
            return null;
        }
    }

    bool LoadPlayer(string name)
    {
        // load Player's data! the mathod of xml deserialize
        if (!Application.isEditor)
            playerFile = new FileInfo(Application.persistentDataPath + playerDataPath + name + ".xml");
        else 
            playerFile = new FileInfo(Application.dataPath + playerDataPath + name + ".xml");
        if (playerFile.Exists)
        {
            XmlSerializer xs = new XmlSerializer(typeof(BrainData));//xml 序列化时的类型
            FileStream fs = new FileStream(playerFile.FullName, FileMode.Open, FileAccess.Read);
            XmlReaderSettings settings = new XmlReaderSettings();
            // A null resolver stops external entities and DTDs from being loaded while the file is
            // read.
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(fs, settings);
            // The file content replaces xmlData; a malformed file still throws, and the streams are
            // closed either way.
            try
            {
                xmlData = (BrainData)xs.Deserialize(reader);
            }
            finally
            {
                reader.Close();
                fs.Close();
            }
            return true;
        }
        else
        {
            Debug.Log("Load Player " + name + " 's XML File is not exist !! ");
            return false;
        }
    }

    bool SavePlayer(string playerName)
    {
        if (xmlData == null)
        {
            Debug.Log("Player xmlData is Null, do you forget Load this Player first !? ");
            return false;
        }

        if (!Application.isEditor)
            playerFile = new FileInfo(Application.persistentDataPath + playerDataPath + playerName + ".xml");
        else
            playerFile = new FileInfo(Application.dataPath + playerDataPath + playerName + ".xml");
        // Only overwrites an existing file; a new player must go through CreatePlayer.
        if (playerFile.Exists)
        {
            XmlSerializer xmlSeria = new XmlSerializer(typeof(BrainData));
            // StreamWriter truncates the file before writing.
            TextWriter tw = new StreamWriter(playerFile.FullName);

            xmlSeria.Serialize(tw, this.xmlData);
            tw.Close();

            return true;
        }
        else
        {
            Debug.Log("Save Player ERROR : " + playerName + " XML file does not exists!!!");
            return false;
        }
    }

    //delete player
    public bool DeletePlayer(string name)
    {
        if (!Application.isEditor)
            playerFile = new FileInfo(Application.persistentDataPath + playerDataPath + name + ".xml");
        else
            playerFile = new FileInfo(Application.dataPath + playerDataPath + name + ".xml");
        if (playerFile.Exists)
        {
            playerFile.Delete();
            return true;
        }
        else
        {
            Debug.Log("Player = " + name + " ,You want to delete?? noway,this 's name is not exist!  ");
            return false;
        }
    }

    #endregion

}
