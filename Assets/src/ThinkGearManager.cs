/*
 * Keeps one persistent manager that holds the latest readings of up to two EEG headsets and hands
 * them to game code. Readings arrive as strings through the receive handlers, which parse them
 * into headsetData1 or headsetData2, track connection state, fire the connect delegates and zero
 * values on disconnect. Game code reads values per player: PlayerDatas maps a player slot to the
 * headset whose data or progress bar that player uses. Static helpers forward logging and result
 * calls to a HeadsetLogger and MacroXp, and a coroutine watches headset 1's raw signal for spikes
 * to raise delegateBlink.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

[Serializable()]
public class ThinkGearManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake and cleared in OnApplicationQuit; the static helpers below
    /// check it for null before using it.
    /// </summary>
    public static ThinkGearManager instance;
    public string isShow;
    //UI
    public ThinkGearUI thinkGearUI;
    private Thread cThread, cThread2;
    public ThinkGear tg, tg2;
    /// <summary>
    /// Latest parsed values of the first headset; every receive...1 handler writes into it and the
    /// per-player getters read from it.
    /// </summary>
    public ThinkGearData headsetData1;
    /// <summary>
    /// Second headset's values; Start constructs this one only in Multiplayer mode.
    /// </summary>
    public ThinkGearData headsetData2;

    /// <summary>
    /// Decides whether Start builds the second data set and whether StartConnectHeadset also opens
    /// the second connection.
    /// </summary>
    public GameMode myGameType;

    /// <summary>
    /// Maps a player slot key (1 or 2) to the headset index (1 or 2) that player reads from. This
    /// class never adds entries itself, so until a key is present every per-player getter returns 0
    /// and the progress bar setters do nothing. Values are read back with an int cast.
    /// </summary>
    [HideInInspector]
    public Hashtable PlayerDatas;
    private string successPort1, successPort2;
    [HideInInspector]
    public HeadsetState headset1State = HeadsetState.Disconnected, headset2State = HeadsetState.Disconnected;
    [HideInInspector]
    public bool isWindowExisted = false;

    public GameObject macroResultPrefab;

    private HeadsetLogger headsetLogger;

    /// <summary>
    /// When true, Start fakes a headset 1 connection after one second instead of opening a real
    /// one, and OnGUI draws the manual value buttons.
    /// </summary>
    public bool isDemo = false;

    public delegate void DelegateBool(bool isConnected);
    public delegate void DelegateInt(int i);
    public delegate void DelegateVoid();

    /// <summary>
    /// Raised with true on connect and false on disconnect, for headset 1 and headset 2
    /// respectively; every call site checks for null first.
    /// </summary>
    public DelegateBool delegateTGMConnect, delegateTGMConnect2;
    public DelegateInt delegateTGMMappingStep;
    public DelegateVoid delegateOfresultPanelClose;

    //For blink
    private List<float> blinkList;
    /// <summary>
    /// Running total of the values held in blinkList, kept in step with every Add and RemoveAt so
    /// the average needs no loop over the list.
    /// </summary>
    private float blinkSum;
    /// <summary>
    /// Loop flag for CountTheRawCheckTheBlink; StopBlink clears it and also stops the coroutine by
    /// name.
    /// </summary>
    private bool isStartBlink = false;
    /// <summary>
    /// Multiplier over the running average that a raw sample must exceed to count as a blink; Start
    /// sets it to 2 and the demo buttons change it.
    /// </summary>
    private float factorOfBlink;
    /// <summary>
    /// Called once for each sample above the threshold, so a spike lasting several samples raises
    /// it several times.
    /// </summary>
    public DelegateVoid delegateBlink;

    //For AD
    public GameObject Advertising0;
    public GameObject Advertising1;

    /// <summary>
    /// Flags returned by IsHeadsetConnected and IsHeadset2Connected; the handlers set them together
    /// with the matching state field.
    /// </summary>
    public bool bAndroidHeadsetConnected = false;
    public bool bAndroidHeadsetConnected2 = false;

    [HideInInspector]
    public string headset1ConnecttingPort = string.Empty;
    [HideInInspector]
    public string headset2ConnecttingPort = string.Empty;

    /// <summary>
    /// The object is marked persistent before the duplicate check, but a duplicate is destroyed at
    /// once, so only the first manager survives scene loads.
    /// </summary>
    public void Awake()
    {
        DontDestroyOnLoad(this);

        if (instance != null)
        {
            // A later copy, such as one in a scene loaded again, removes itself so the first
            // manager's connections and data stay in use.
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;


        // Created here so the per-player getters can call ContainsKey without a null check once
        // Awake has run.
        PlayerDatas = new Hashtable();

        //..check need to Init by another script
        if (thinkGearUI == null)
        {
            // Searches the scene only when no UI was assigned in the inspector.
            thinkGearUI = FindObjectOfType(typeof(ThinkGearUI)) as ThinkGearUI;
        }

        // Found by search; when no logger exists the static log helpers below only print a failure
        // message.
        headsetLogger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;
    }

    void Start()
    {
        // Keeps the device screen awake while headset data streams in.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //..connect..
        headsetData1 = new ThinkGearData(0.0, 0, 0, 0, 200, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
        // The first headset's data is always built; its 200 matches what the disconnect handlers
        // write to poorSignalValue, and the second set is built only for Multiplayer.
        if (myGameType == GameMode.Multiplayer)
            headsetData2 = new ThinkGearData(0.0, 0, 0, 0, 200, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);

        if (isDemo)
        {
            // Called by name through Invoke; after one second InitDemo marks headset 1 connected
            // with no real device.
            Invoke("InitDemo", 1f);
        }

        //AD
        if (Advertising1 != null)
        {
            // Spawns a copy of Advertising1 and keeps it in Advertising0, replacing whatever was
            // assigned there.
            Advertising0 = Instantiate(Advertising1) as GameObject;
        }

        if (!isDemo)
        {
            // The real connection starts two seconds after Start and only outside demo mode, so
            // the demo and real paths never both run.
            Invoke("StartConnectHeadset", 2f);
        }


        // A raw sample must be more than twice the running average to count as a blink until the
        // demo buttons change this.
        factorOfBlink = 2f;
    }

    /// <summary>
    /// Returns the singleton without creating one; before Awake or after OnApplicationQuit it logs
    /// an error and returns null.
    /// </summary>
    public static ThinkGearManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
        }

        return instance;
    }

    public void OnApplicationQuit()
    {
        GC.Collect();
        // Clearing the static reference makes the static helpers report failure instead of
        // reaching a destroyed object.
        instance = null;
    }

    public ushort GetWave_quality()
    {
        // The int is cast to ushort, so the 200 written on disconnect comes back as 200.
        return (ushort)headsetData1.poorSignalValue;
    }
    public ushort GetWave_quality2()
    {
        return (ushort)headsetData2.poorSignalValue;
    }


    /// <summary>
    /// Looks up which headset player one is mapped to and returns that headset's attention. With
    /// PlayerDatas[1] = 2 it returns headsetData2.attention; with no key 1, or a mapping other than
    /// 1 or 2, it returns 0.
    /// </summary>
    public ushort GetAttention()
    {
        if (PlayerDatas.ContainsKey(1))
        {
            switch ((int)PlayerDatas[1])
            {
                case 1:
                    return (ushort)headsetData1.attention;
                case 2:
                    return (ushort)headsetData2.attention;
                default:
                    return 0;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same mapping as GetAttention; a mapping other than 1 or 2 falls out of the switch to the
    /// final return 0.
    /// </summary>
    public ushort GetMeditation()
    {
        if (PlayerDatas.ContainsKey(1))
        {
            switch ((int)PlayerDatas[1])
            {
                case 1:
                    return (ushort)headsetData1.meditation;
                case 2:
                    return (ushort)headsetData2.meditation;
            }
        }

        return 0;
    }

    /// <summary>
    /// Reads blink through the player-one mapping; the value is cast to ushort and then returned as
    /// a float.
    /// </summary>
    public float GetBlink()
    {
        if (PlayerDatas.ContainsKey(1))
        {
            switch ((int)PlayerDatas[1])
            {
                case 1:
                    return (ushort)headsetData1.blink;
                case 2:
                    return (ushort)headsetData2.blink;
            }
        }

        return 0;
    }

    /// <summary>
    /// Player-two counterpart: key 2 in PlayerDatas picks the headset, and nothing stops both
    /// players being mapped to the same headset.
    /// </summary>
    public ushort GetAttention2()
    {
        if (PlayerDatas.ContainsKey(2))
        {
            switch ((int)PlayerDatas[2])
            {
                case 1:
                    return (ushort)headsetData1.attention;
                case 2:
                    return (ushort)headsetData2.attention;
                default:
                    return 0;
            }
        }

        return 0;
    }

    public ushort GetMeditation2()
    {
        if (PlayerDatas.ContainsKey(2))
        {
            switch ((int)PlayerDatas[2])
            {
                case 1:
                    return (ushort)headsetData1.meditation;
                case 2:
                    return (ushort)headsetData2.meditation;
            }
        }

        return 0;
    }

    public float GetBlink2()
    {
        if (PlayerDatas.ContainsKey(2))
        {
            switch ((int)PlayerDatas[2])
            {
                case 1:
                    return (ushort)headsetData1.blink;
                case 2:
                    return (ushort)headsetData2.blink;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns what the progress bar of player one's headset holds rather than the reading itself:
    /// mapping 1 uses HeadsetProgressBar, mapping 2 uses HeadsetProgressBar2. thinkGearUI must be
    /// set once a mapping exists.
    /// </summary>
    public float GetProgressAtt()
    {
        if (PlayerDatas.ContainsKey(1))
        {
            switch ((int)PlayerDatas[1])
            {
                case 1:
                    return thinkGearUI.HeadsetProgressBar.GetAtt();
                case 2:
                    return thinkGearUI.HeadsetProgressBar2.GetAtt();
                default:
                    return 0f;

            }
        }
        return 0f;
    }

    public float GetProgressMed()
    {
        if (PlayerDatas.ContainsKey(1))
        {
            switch ((int)PlayerDatas[1])
            {
                case 1:
                    return thinkGearUI.HeadsetProgressBar.GetMed();
                case 2:
                    return thinkGearUI.HeadsetProgressBar2.GetMed();
                default:
                    return 0f;

            }
        }
        return 0f;
    }

    /// <summary>
    /// PlayerDatas[2] picks which of the two bars is read for player two.
    /// </summary>
    public float GetProgressAtt2()
    {
        if (PlayerDatas.ContainsKey(2))
        {
            switch ((int)PlayerDatas[2])
            {
                case 1:
                    return thinkGearUI.HeadsetProgressBar.GetAtt();
                case 2:
                    return thinkGearUI.HeadsetProgressBar2.GetAtt();
                default:
                    return 0f;

            }
        }
        return 0f;
    }

    public float GetProgressMed2()
    {
        if (PlayerDatas.ContainsKey(2))
        {
            switch ((int)PlayerDatas[2])
            {
                case 1:
                    return thinkGearUI.HeadsetProgressBar.GetMed();
                case 2:
                    return thinkGearUI.HeadsetProgressBar2.GetMed();
                default:
                    return 0f;

            }
        }
        return 0f;
    }

    /// <summary>
    /// Reports the flag set by the connect handlers, not headset1State, so it stays false while the
    /// state is Connectting.
    /// </summary>
    public bool IsHeadsetConnected()
    {
        return bAndroidHeadsetConnected;
    }

    public bool IsHeadset2Connected()
    {
        return bAndroidHeadsetConnected2;
    }

    public ThinkGearData GetHeadsetData()
    {
        return headsetData1;
    }

    public ThinkGearData GetHeadsetData2()
    {
        return headsetData2;
    }

    /// <summary>
    /// Starts spike detection on headset 1's raw signal; the coroutine is started by name so
    /// StopBlink can stop it with the same name.
    /// </summary>
    public void StartBlink()
    {
        isStartBlink = true;
        StartCoroutine("CountTheRawCheckTheBlink");
    }

    /// <summary>
    /// Clearing both the list and the sum makes the next StartBlink rebuild its baseline from 100
    /// fresh samples instead of reusing the old average.
    /// </summary>
    public void StopBlink()
    {
        isStartBlink = false;
        StopCoroutine("CountTheRawCheckTheBlink");

        if (blinkList != null)
        {
            blinkSum = 0f;
            blinkList.Clear();
        }
    }

    //Save the Data that headset get, incuding raw, attention, meditation and poorSignal value.
    public static bool SaveBrainData(string fileName)
    {
        // Each static wrapper here needs the singleton and the logger found in Awake; with either
        // missing it logs a message and returns false instead of throwing.
        if (instance != null && instance.headsetLogger != null)
        {
            return instance.headsetLogger.Save(fileName);
        }
        else
        {
            Debug.Log("SaveBrainData Fail, ThinkGearManager or HeadsetLogger not exist!");
            return false;
        }
    }

    //Load the Data that headset get, incuding raw, attention, meditation and poorSignal value.
    public static bool LoadBrainData(string fileName)
    {
        if (instance != null && instance.headsetLogger != null)
        {
            return instance.headsetLogger.Load(fileName);
        }
        else
        {
            Debug.Log("LoadBrainData Fail, ThinkGearManager or HeadsetLogger not exist!");
            return false;
        }
    }

    //Delete the Data that had been store to local device.
    public static bool DeleteBrainData(string fileName)
    {
        if (instance != null && instance.headsetLogger != null)
        {
            return instance.headsetLogger.DeletePlayer(fileName);
        }
        else
        {
            Debug.Log("DeleteBrainData Fail, ThinkGearManager or HeadsetLogger not exist!");
            return false;
        }
    }

    //Start log headset data.
    public static void StartLog(int level)
    {
        if (instance != null && instance.headsetLogger != null)
        {
            // Forwards level unchanged to HeadsetLogger.StartLog.
            instance.headsetLogger.StartLog(level);
        }
        else
        {
            Debug.Log("StartLog Fail, ThinkGearManager or HeadsetLogger not exist!");
        }
    }

    //Stop log headset data.
    public static void StopLog()
    {
        if (instance != null && instance.headsetLogger != null)
        {
            instance.headsetLogger.StopLog();
        }
        else
        {
            Debug.Log("StopLog Fail, ThinkGearManager or HeadsetLogger not exist!");
        }
    }

    //Pause log headset data.
    public static void PauseLog()
    {
        if (instance != null && instance.headsetLogger != null)
        {
            instance.headsetLogger.PauseLog();
        }
        else
        {
            Debug.Log("PauseLog Fail, ThinkGearManager or HeadsetLogger not exist!");
        }
    }

    //Resume log headset data after Pause.
    public static void ResumeLog()
    {
        if (instance != null && instance.headsetLogger != null)
        {
            instance.headsetLogger.ResumeLog();
        }
        else
        {
            Debug.Log("ResumeLog Fail, ThinkGearManager or HeadsetLogger not exist!");
        }
    }

    public static void SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE type)
    {
        if (instance != null && instance.headsetLogger != null)
        {
            instance.headsetLogger.MacroXpType = type;
        }
        else
        {
            Debug.Log("SetCurrentMacroXP_TYPE Fail, ThinkGearManager or HeadsetLogger not exist!");
        }
    }

    /// <summary>
    /// Applies the show type to the bar of the headset mapped to player one; does nothing when the
    /// singleton, UI or key is missing, or the mapping is not 1 or 2.
    /// </summary>
    public static void ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType type)
    {
            if (instance != null && instance.thinkGearUI != null && instance.PlayerDatas.ContainsKey(1))
            {
                switch ((int)instance.PlayerDatas[1])
                {
                    case 1:
                        instance.thinkGearUI.HeadsetProgressBar.CurrentShowType = type;
                        break;
                    case 2:
                        instance.thinkGearUI.HeadsetProgressBar2.CurrentShowType = type;
                        break;
                    default:
                        break;
                }
            }
    }

    public static void ShowPlayer2ProgressBar(ThinkGearUIProgressBar.ShowType type)
    {
        if (instance != null && instance.thinkGearUI != null && instance.PlayerDatas.ContainsKey(2))
        {
            switch ((int)instance.PlayerDatas[2])
            {
                case 1:
                    instance.thinkGearUI.HeadsetProgressBar.CurrentShowType = type;
                    break;
                case 2:
                    instance.thinkGearUI.HeadsetProgressBar2.CurrentShowType = type;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Needs a scene object named "MacroResult Panel Position"; GameObject.Find returns null when
    /// none exists and the .gameObject access then throws. The local instance, found by search,
    /// hides the static field.
    /// </summary>
    public static void ShowMacroResult()
    {
        GameObject ResultPanelReference = GameObject.Find("MacroResult Panel Position").gameObject;
        ThinkGearManager instance = FindObjectOfType(typeof(ThinkGearManager)) as ThinkGearManager;

        GameObject obj = Instantiate(instance.macroResultPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        // Assigning parent keeps the world transform, so scale and local position are reset
        // afterwards to put the panel exactly on the anchor at unit scale.
        obj.transform.parent = ResultPanelReference.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Searches the scene for the logger on each call instead of using the cached one; returns -1
    /// when there is no logger or no macro details, so callers must read -1 as no result rather
    /// than a score.
    /// </summary>
    public static int GetMacroAttScore()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1;
        }
        return MacroXp.CountAttScore(logger.MacroLogDetails);
    }

    public static int GetMacroMedScore()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1;
        }
        return MacroXp.CountMedScore(logger.MacroLogDetails);
    }
    /// <summary>
    /// Same lookup and -1 sentinel as the score getters, returned as a float.
    /// </summary>
    public static float GetMacroAttEff()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1f;
        }
        return MacroXp.CountAttEff(logger.MacroLogDetails);
    }

    public static float GetMacroMedEff()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1f;
        }
        return MacroXp.CountMedEff(logger.MacroLogDetails);
    }

    public static float GetMacroAttAverageBase()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1f;
        }
        return MacroXp.CountAttAverageBase(logger.MacroLogDetails);
    }

    public static float GetMacroMedAverageBase()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1f;
        }
        return MacroXp.CountMedAverageBase(logger.MacroLogDetails);
    }

    public static float GetMacroAttAverage()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1f;
        }
        return MacroXp.CountAttAverage(logger.MacroLogDetails);
    }

    public static float GetMacroMedAverage()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return -1f;
        }
        return MacroXp.CountMedAverage(logger.MacroLogDetails);
    }

    /// <summary>
    /// Sets the flag on each ThinkGearUIProgressBar that FindObjectsOfType returns, which leaves
    /// out inactive objects, so bars activated later keep their old flag.
    /// </summary>
    public static void StartProgressData()
    {
        ThinkGearUIProgressBar[] progressBars = FindObjectsOfType(typeof(ThinkGearUIProgressBar)) as ThinkGearUIProgressBar[];
        if (progressBars != null)
        {
            for (int i = 0; i < progressBars.Length; i++)
            {
                progressBars[i].isStartData = true;
            }
        }
    }

    public static void StopProgressData()
    {
        ThinkGearUIProgressBar[] progressBars = FindObjectsOfType(typeof(ThinkGearUIProgressBar)) as ThinkGearUIProgressBar[];
        if (progressBars != null)
        {
            for (int i = 0; i < progressBars.Length; i++)
            {
                progressBars[i].isStartData = false;
            }
        }
    }

    /// <summary>
    /// Treats "1" as headset 1 and any other number as headset 2; a non-numeric string makes
    /// int.Parse throw. Outside demo mode it also starts the matching update coroutine by name.
    /// </summary>
    void SetAndroidHeadsetConnected(string headsetIndex)
    {
        if (int.Parse(headsetIndex) == 1)
        {
            bAndroidHeadsetConnected = true;

            headset1State = HeadsetState.Connected;
            if (!isDemo)
                StartCoroutine("UpdateHeadsetValue");

            if (delegateTGMConnect != null)
                delegateTGMConnect(true);
        }
        else
        {
            headset2State = HeadsetState.Connected;
            bAndroidHeadsetConnected2 = true;

            if (!isDemo)
                StartCoroutine("UpdateHeadsetValue2");

            if (delegateTGMConnect2 != null)
                delegateTGMConnect2(true);
        }
    }

    void SetAndroidHeadsetDisConnected(string headsetIndex)
    {
        if (int.Parse(headsetIndex) == 1)
        {
            // Headset 1 is disconnected, its values zeroed with poorSignalValue back at 200, and a
            // new connection opened at the end, so it is retried at once; headset 2 is only reset
            // and not reconnected.
            UnityThinkGear.getInstance().disconnect1();
            headset1State = HeadsetState.Disconnected;
            bAndroidHeadsetConnected = false;
            // Stopped by the same name used to start it in SetAndroidHeadsetConnected.
            StopCoroutine("UpdateHeadsetValue");

            if (delegateTGMConnect != null)
                delegateTGMConnect(false);

            // Zeroed so the getters report no activity rather than stale readings while
            // disconnected.
            headsetData1.poorSignalValue = 200;
            headsetData1.attention = 0;
            headsetData1.meditation = 0;
            headsetData1.raw = 0;
            headsetData1.blink = 0;

            UnityThinkGear.getInstance().connectWithRaw1();
        }
        else
        {
            headset2State = HeadsetState.Disconnected;
            bAndroidHeadsetConnected2 = false;

            StopCoroutine("UpdateHeadsetValue2");
            if (delegateTGMConnect2 != null)
                delegateTGMConnect2(false);

            headsetData2.poorSignalValue = 200;
            headsetData2.attention = 0;
            headsetData2.meditation = 0;
            headsetData2.raw = 0;
            headsetData2.blink = 0;
        }
    }

    void OnCheckBluetoothOpen(string s)
    {
    }

    void OnCheckBluetoothClose(string s)
    {
    }

    void AndroidPlayer1Connectting()
    {
        // Only marks the attempt as in progress; the connected flag keeps its value.
        this.headset1State = HeadsetState.Connectting;
    }

    void AndroidPlayer2Connectting()
    {
        this.headset2State = HeadsetState.Connectting;
    }

    /// <summary>
    /// Both modes open headset 1; Multiplayer also opens headset 2 straight after.
    /// </summary>
    void StartConnectHeadset()
    {
        if (myGameType == GameMode.SinglePlayer)
        {
            UnityThinkGear.getInstance().connectWithRaw1();
        }
        else
        {
            UnityThinkGear.getInstance().connectWithRaw1();
            UnityThinkGear.getInstance().connectWithRaw2();
        }
    }
    #region Set Think Gear
    //New
    void receiveConnectState1(string value)
    {
        // Headset 1 reports lower-case state words: "disconnected" resets values and reconnects,
        // "connected" sets the flags and raises the delegate, "not found" only reconnects; any
        // other string is ignored.
        if (value == "disconnected")
        {
            headset1State = HeadsetState.Disconnected;
            bAndroidHeadsetConnected = false;

            if (delegateTGMConnect != null)
                delegateTGMConnect(false);

            headsetData1.poorSignalValue = 200;
            headsetData1.attention = 0;
            headsetData1.meditation = 0;
            headsetData1.raw = 0;
            headsetData1.blink = 0;

            // Reconnecting here means a dropped headset 1 is retried without waiting for game
            // code.
            UnityThinkGear.getInstance().connectWithRaw1();
        }
        else if (value == "connected")
        {
            bAndroidHeadsetConnected = true;
            headset1State = HeadsetState.Connected;
            if (delegateTGMConnect != null)
                delegateTGMConnect(true);
        }
        else if (value == "not found")
        {
            // Retries straight away; state and values are left as they were.
            UnityThinkGear.getInstance().connectWithRaw1();
        }
    }

    void receivePoorSignal1(string value)
    {
        // Each handler parses its string argument; text int.Parse cannot read throws
        // FormatException and the stored value keeps its previous content.
        headsetData1.poorSignalValue = int.Parse(value);
    }

    void receiveRaw1(string value)
    {
        // Headset 1's raw value goes through float.Parse, so decimal text is accepted here.
        headsetData1.raw = float.Parse(value);
    }


    void receiveAttention1(string value)
    {
        headsetData1.attention = int.Parse(value);
    }


    void receiveMeditation1(string value)
    {
        headsetData1.meditation = int.Parse(value);
    }

    void receiveBlink1(string value)
    {
        headsetData1.blink = int.Parse(value);
    }

    void receiveDelta1(string value)
    {
        headsetData1.delta = int.Parse(value) ;
    }

    void receiveTheta1(string value)
    {
        headsetData1.theta = int.Parse(value) ;
    }

    void receiveLowGamma1(string value)
    {
        headsetData1.lowGamma = int.Parse(value) ;
    }

    void receiveLowBeta1(string value)
    {
        headsetData1.lowBeta = int.Parse(value) ;
    }

    void receiveLowAlpha1(string value)
    {
        headsetData1.lowAlpha = int.Parse(value) ;
    }

    void receiveHighGamma1(string value)
    {
        headsetData1.highGamma = int.Parse(value) ;
    }

    void receiveHighBeta1(string value)
    {
        headsetData1.highBeta = int.Parse(value) ;
    }

    void receiveHighAlpha1(string value)
    {
        headsetData1.highAlpha = int.Parse(value) ;
    }

    void receiveConnectState2(string value)
    {
        // Headset 2 uses different state words, "STATE_DISCONNECTED" and "STATE_CONNECTED"; other
        // strings are ignored, and a disconnect resets values without opening a new connection.
        switch (value)
        {
            case "STATE_DISCONNECTED":
                headset2State = HeadsetState.Disconnected;
                bAndroidHeadsetConnected2 = false;

                if (delegateTGMConnect2 != null)
                    delegateTGMConnect2(false);

                headsetData2.poorSignalValue = 200;
                headsetData2.attention = 0;
                headsetData2.meditation = 0;
                headsetData2.raw = 0;
                headsetData2.blink = 0;
                break;
            case "STATE_CONNECTED":
                this.bAndroidHeadsetConnected2 = true;
                headset2State = HeadsetState.Connected;
                if (delegateTGMConnect2 != null)
                    delegateTGMConnect2(true);
                break;
        }
    }

    void receivePoorSignal2(string value)
    {
        headsetData2.poorSignalValue = int.Parse(value);
    }

    void receiveRaw2(string value)
    {
        // Headset 2's raw value goes through int.Parse, so the text must be a whole number.
        headsetData2.raw = int.Parse(value);
    }

    void receiveAttention2(string value)
    {
        headsetData2.attention = int.Parse(value) ;
    }

    void receiveMeditation2(string value)
    {
        headsetData2.meditation = int.Parse(value) ;
    }

    void receiveBlink2(string value)
    {
        headsetData2.blink = int.Parse(value) ;
    }

    void receiveDelta2(string value)
    {
        headsetData2.delta = int.Parse(value) ;
    }

    void receiveTheta2(string value)
    {
        headsetData2.theta = int.Parse(value) ;
    }

    void receiveLowGamma2(string value)
    {
        headsetData2.lowGamma = int.Parse(value) ;
    }

    void receiveLowBeta2(string value)
    {
        headsetData2.lowBeta = int.Parse(value) ;
    }

    void receiveLowAlpha2(string value)
    {
        headsetData2.lowAlpha = int.Parse(value) ;
    }

    void receiveHighGamma2(string value)
    {
        headsetData2.highGamma = int.Parse(value) ;
    }

    void receiveHighBeta2(string value)
    {
        headsetData2.highBeta = int.Parse(value) ;
    }

    void receiveHighAlpha2(string value)
    {
        headsetData2.highAlpha = int.Parse(value) ;
    }

    #endregion

    /// <summary>
    /// Yields one frame and ends; SetAndroidHeadsetConnected starts it and the disconnect handler
    /// stops it, both by name.
    /// </summary>
    private IEnumerator UpdateHeadsetValue()
    {
        yield return null;
    }

    private IEnumerator UpdateHeadsetValue2()
    {
        yield return null;
    }

    /// <summary>
    /// While isDemo stays true, writes one random integer from 0 to 99 (Range excludes its upper
    /// bound for ints) into the second and third SetData arguments once per second; in Multiplayer
    /// both headsets get the same value.
    /// </summary>
    private IEnumerator DemoUpdateValues()
    {
        while (isDemo)
        {
            if (myGameType == GameMode.Multiplayer)
            {
                int random = UnityEngine.Random.Range(0, 100);
                headsetData1.SetData(0.0, random, random, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
                headsetData2.SetData(0.0, random, random, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 100);
                headsetData1.SetData(0.0, random, random, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Samples headset 1 only while poorSignalValue is 0. The first 100 absolute raw samples form a
    /// baseline; after that a sample above average × factorOfBlink raises delegateBlink and is kept
    /// out, so spikes never lift the baseline, while others join it. With average 50 and factor 2,
    /// 120 fires and 80 is added.
    /// </summary>
    private IEnumerator CountTheRawCheckTheBlink()
    {
        if (blinkList == null)
            blinkList = new List<float>();

        while (isStartBlink)
        {
            if (headsetData1.poorSignalValue == 0)
            {
                float absRaw = Mathf.Abs(headsetData1.raw);
                //..check if continue 100 raw value..
                if (blinkList.Count <= 300)
                {
                    if (blinkList.Count < 100)
                    {
                        blinkSum += absRaw;
                        blinkList.Add(absRaw);
                    }
                    else
                    {
                        // Count is at least 100 on this branch, so the division never has a zero
                        // divisor.
                        float average = blinkSum / blinkList.Count;
                        if (absRaw > average * factorOfBlink)
                        {
                            if (delegateBlink != null)
                                delegateBlink();
                        }
                        else
                        {
                            blinkSum += absRaw;
                            blinkList.Add(absRaw);
                        }
                    }
                }
                else
                {
                    float average = blinkSum / blinkList.Count;
                    if (absRaw > average * factorOfBlink)
                    {
                        if (delegateBlink != null)
                            delegateBlink();
                    }
                    else
                    {
                        // Subtracting the dropped sample keeps blinkSum equal to the sum of the
                        // list.
                        blinkSum -= blinkList[0];
                        blinkList.RemoveAt(0);
                        blinkSum += absRaw;
                        blinkList.Add(absRaw);
                    }
                }
            }

            // Waits about two frames' worth of time: at 60 fps deltaTime is about 0.0167, giving
            // roughly 0.033 s between samples; the loop ends once isStartBlink turns false.
            yield return new WaitForSeconds(Time.deltaTime * 2f);
        }
    }

    /// <summary>
    /// Called by name from Start in demo mode; goes through the same path as a real connect, which
    /// skips the update coroutine because isDemo is true.
    /// </summary>
    void InitDemo()
    {
        SetAndroidHeadsetConnected("1");
    }

    //Demo only
    void OnGUI()
    {
        // Each button writes its number into the second and third SetData arguments of headset 1,
        // the same slots DemoUpdateValues randomises.
        if (isDemo)
        {
            if (GUILayout.Button("0"))
            {
                headsetData1.SetData(0.0, 0, 0, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("10"))
            {
                headsetData1.SetData(0.0, 10, 10, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("20"))
            {
                headsetData1.SetData(0.0, 20, 20, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("30"))
            {
                headsetData1.SetData(0.0, 30, 30, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("40"))
            {
                headsetData1.SetData(0.0, 40, 40, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("50"))
            {
                headsetData1.SetData(0.0, 50, 50, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("60"))
            {
                headsetData1.SetData(0.0, 60, 60, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("70"))
            {
                headsetData1.SetData(0.0, 70, 70, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("80"))
            {
                headsetData1.SetData(0.0, 80, 80, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("90"))
            {
                headsetData1.SetData(0.0, 90, 90, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            if (GUILayout.Button("100"))
            {
                headsetData1.SetData(0.0, 100, 100, 0, 0, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f);
            }

            GUILayout.Space(50);

            // These labels are text only; this method reads no keys.
            GUILayout.Label("F1  = Start Log");
            GUILayout.Label("F2  = Stop Log");
            GUILayout.Label("F3  = Att Mode");
            GUILayout.Label("F4  = Med Mode");

            GUILayout.Space(100);

            // Plus adds 1 from 2 upward and jumps to 2 from below; minus subtracts 1 from 2 upward
            // and sets 0.5 from below. So 2 → minus → 1 → minus → 0.5 → minus → 0.5, and 0.5 →
            // plus → 2.
            if (GUILayout.Button(".    +    ."))
            {
                if (factorOfBlink >= 2)
                    factorOfBlink += 1;
                else
                    factorOfBlink = 2;
            }

            if (GUILayout.Button(".    -    ."))
            {
                if (factorOfBlink >= 2)
                    factorOfBlink -= 1;
                else
                    factorOfBlink = 0.5f;
            }

            GUILayout.Label("Factor = " + factorOfBlink + string.Empty);
            GUILayout.Label("Blink sum = " + blinkSum);
            if (blinkList != null)
                GUILayout.Label("Blink count = " + blinkList.Count);
            // With an empty list this divides 0 by 0 and shows NaN.
            if (blinkList != null)
                GUILayout.Label("Blink average = " + blinkSum / blinkList.Count);
            GUILayout.Label("raw = " + Mathf.Abs(headsetData1.raw));
        }
    }

    /// <summary>
    /// Same lookup as the other macro getters, but returns null instead of -1 when the logger or
    /// its details are missing.
    /// </summary>
    public static int[] GetMacroHexagonBase()
    {
        HeadsetLogger logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;

        if (logger == null || logger.MacroLogDetails == null)
        {
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return null;
        }

        return MacroXp.HexagonValue(logger.MacroLogDetails);
    }
    public enum GameMode
    {
        SinglePlayer,
        Multiplayer
    }

    public enum HeadsetState
    {
        Disconnected,
        Connectting,
        Connected
    }
}
