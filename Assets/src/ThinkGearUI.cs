/*
 * Drives the status UI for one or two headsets: the manager's connect callbacks start or stop a
 * coroutine per headset that samples its wave quality every half second and sets the signal level
 * on the widget currently assigned to that headset. Poor readings on headset 1 start a five-second
 * timer that shows the worn-incorrect panel unless a quality-0 reading or a disconnect comes
 * first. A mapping session numbers players in the order their headsets first read 0, stores that
 * in the manager's PlayerDatas, and swaps the left and right widgets, while a one-second coroutine
 * steps the hint panels and closes the session.
 */
using UnityEngine;
using System.Collections;
using Conn = ThinkGearManager;
using UI = ThinkGearUIProgressBar;

public class ThinkGearUI : MonoBehaviour
{
    //wave time gap  = 0 sec.
    private const float normalWaveTimeGap = 0f;
   
    public ThinkGearManager thinkGearManager;
    public ThinkGearUISignalController signalStateRight;
    public ThinkGearUISignalController signalStateLeft;
    /// <summary>
    /// Widget that headset 1's readings are drawn on; it starts as the right widget and is
    /// reassigned to left or right when mapping numbers the headsets.
    /// </summary>
    [HideInInspector]
    public ThinkGearUISignalController headsetSignal;
    [HideInInspector]
    public ThinkGearUISignalController headsetSignal2;
	
    public ThinkGearUIProgressBar progressBarRight;
    public ThinkGearUIProgressBar progressBarLeft;
    /// <summary>
    /// Bar fed by headset 1's data and exposed through HeadsetProgressBar; mapping swaps it
    /// together with headsetSignal and sets its player index to match.
    /// </summary>
    private ThinkGearUIProgressBar headsetProgressBar;
    private ThinkGearUIProgressBar headsetProgressBar2;
	
    public ushort waveQuality;
    public ushort waveQuality2;
    private bool abortIsShow;
    /// <summary>
    /// True after headset 1's last reading was 0, false once any other level or a disconnect is
    /// shown.
    /// </summary>
    [HideInInspector]
    public bool normalWaveQuality;
    [HideInInspector]
    public bool normalWaveQuality2;
	
    private float normalWaveTimeGapCount;
    private float normalWaveTimeGapCount2;

    //connecting/mapping gm 
    public GameObject ThinkGear_Help_MappingPanel;
    public GameObject ThinkGear_Help_Hint_Setup1;
    public GameObject ThinkGear_Help_Hint_Setup2;
    public GameObject ThinkGear_Help_Hint_Setup3;
    public GameObject ConnectButton;
    public GameObject ThinkGear_Help_Hint_BG;
    public GameObject ThinkGear_Help_Hint_CloseButton;
    /// <summary>
    /// True while a mapping session is open; headset 2 is only mapped while it is set, headset 1
    /// also in single-player mode.
    /// </summary>
    private bool bMappingPlayers;
    /// <summary>
    /// Players mapped in the current session: 0 or 1 while mapping, 2 when both are in, and -1
    /// after the session closes, which makes MappingData return -1 until the help panel is opened
    /// again.
    /// </summary>
    private int playerReadyCount;
    /// <summary>
    /// Each headset is mapped at most once per session; ShowThinkGearConnectHelpHint clears both
    /// flags.
    /// </summary>
    private bool bIsMappinged1;
    private bool bIsMappinged2;

    //worn incorrect check
    private bool isCheckingWornIncorrect;
    private bool isShowWornIncorrect;
    public GameObject tsOfWornIncorrect;
    public GameObject wornIncorrectPanel;
	
    // Start is called once frame after instance
    void Start ()
    {
        if(thinkGearManager == null)
           thinkGearManager = ThinkGearManager.instance;
		
        // Runs before the single-player branch below destroys the connect button that this call
        // rescales.
        CloseMappingToDefault();
        // mapping signal panle
	    tsOfWornIncorrect.SetActive(false);
		
        // Assignment before any mapping: headset 1 on the right as PLAYER1, headset 2 on the left
        // as PLAYER2.
        headsetSignal = signalStateRight;
        headsetSignal2 = signalStateLeft;
        headsetProgressBar = progressBarRight;
        headsetProgressBar.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER1;
        headsetProgressBar2 = progressBarLeft;
        headsetProgressBar2.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER2;
        //show mapping according to game type
        if (thinkGearManager.myGameType == ThinkGearManager.GameMode.SinglePlayer)
        {
            // Single-player keeps only the right-hand widgets and removes the mapping UI; player 1
            // is bound to headset 1 here, and the ContainsKey check keeps an existing entry.
            Destroy(signalStateLeft.gameObject);
            Destroy(progressBarLeft.gameObject);
            Destroy(ConnectButton.gameObject);
            Destroy(ThinkGear_Help_MappingPanel);
            if (!thinkGearManager.PlayerDatas.ContainsKey(1))
                thinkGearManager.PlayerDatas.Add(1, 1);
        }
        else if (thinkGearManager.isDemo)
        {
            // Demo mode binds players to headsets one to one without a mapping session, again
            // leaving existing keys untouched.
            if (!thinkGearManager.PlayerDatas.ContainsKey(1))
                thinkGearManager.PlayerDatas.Add(1, 1);
            if (!thinkGearManager.PlayerDatas.ContainsKey(2))
                thinkGearManager.PlayerDatas.Add(2, 2);
        }

        wornIncorrectPanel.SetActiveRecursively(false);
    }
	
    void OnEnable ()
    {
        // Unity runs OnEnable before Start, so this lookup is what fills an empty reference before
        // the handlers are attached.
        if(thinkGearManager == null)
            thinkGearManager = FindObjectOfType(typeof(ThinkGearManager)) as ThinkGearManager;
		
        thinkGearManager.delegateTGMConnect += DelegateMessageHeadsetConnected;
        // Headset 2's callback is only subscribed in multiplayer, so in other modes
        // CheckingSignalHeadset2 is never started from here.
        if(thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
            thinkGearManager.delegateTGMConnect2 += DelegateMessageHeadset2Connected;
    }
	
    void OnDisable ()
    {
        thinkGearManager.delegateTGMConnect -= DelegateMessageHeadsetConnected;
        // The removal repeats the same mode test, so myGameType must not change between enable and
        // disable or the headset 2 handler stays attached.
        if(thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
            thinkGearManager.delegateTGMConnect2 -= DelegateMessageHeadset2Connected;
    }

    #region MappingMethods
    //show mapping UI
    void ShowThinkGearConnectHelpHint()
    {
        // Only one help window may be open at a time: this claims the manager's shared flag, which
        // CloseMappingToDefault releases.
        if (ThinkGearManager.instance.isWindowExisted)
            return;

        ThinkGearManager.instance.isWindowExisted = true;

        // If a session is already running the flag stays claimed and nothing is restarted.
        if (bMappingPlayers)
            return;

        OpenMappingToDefault();
        // Multiplayer mapping starts from an empty PlayerDatas so both players are numbered
        // afresh; other modes keep the entries added in Start.
        if (thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
            thinkGearManager.PlayerDatas.Clear();
		
        // show mapping panel
        bMappingPlayers = true;
        // Clearing these lets each headset's next quality-0 reading call MappingData again.
        bIsMappinged1 = false;
        bIsMappinged2 = false;
        TweenScale.Begin(ThinkGear_Help_MappingPanel, 0.25f, new Vector3(1,1,1));
        // The connect button is hidden by scaling to zero rather than deactivating;
        // CloseMappingToDefault scales it back to one.
        ConnectButton.transform.localScale = new Vector3(0,0,0);
		
        playerReadyCount = 0;
        // Started by name so StopCoroutine("CheckingMappingState") can end it.
        StartCoroutine("CheckingMappingState");
        // Steps reported to listeners: -1 when the panel opens, 1 and 2 as each player's hint
        // appears, 3 when mapping completes.
        if (thinkGearManager.delegateTGMMappingStep != null)
            thinkGearManager.delegateTGMMappingStep(-1);
	
    }
	
    void CloseThinkGearConnectHelpHint()
    {
        bMappingPlayers = false;
        TweenScale.Begin(ThinkGear_Help_MappingPanel, 0.25f, new Vector3(0,0,0));
        // The 0.25 s delay matches the shrink tween, so hints are hidden and the window flag
        // released only after the panel has closed.
        Invoke("CloseMappingToDefault", 0.25f);
		
        //clear Mapping data,will map when open again
        if (thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
            thinkGearManager.PlayerDatas.Clear();
        StopCoroutine("CheckingMappingState");
    }
	
    /// <summary>
    /// Numbers players in the order headsets report quality 0: the first caller becomes player 1
    /// and, only in multiplayer, the second becomes player 2, with PlayerDatas mapping player
    /// number to headset index. Any other call returns -1, including after completion when
    /// playerReadyCount is -1. Example: headset 2 settles first, giving {1:2} and result 1; headset
    /// 1 follows, giving {1:2, 2:1} and result 2. An existing key is kept but the count still
    /// advances, as when single-player's Start already added player 1.
    /// </summary>
    private int MappingData(int headsetIndex )
    {

        int resultPlayerIndex = -1; // invalid input
        if (playerReadyCount == 0)
        {
            if(!thinkGearManager.PlayerDatas.ContainsKey(1))
                thinkGearManager.PlayerDatas.Add(1, headsetIndex);

            playerReadyCount++;
            resultPlayerIndex = 1;
        }
        else if (playerReadyCount == 1 && thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
        {
            if(!thinkGearManager.PlayerDatas.ContainsKey(2))
                thinkGearManager.PlayerDatas.Add(2, headsetIndex);

            playerReadyCount++;
            resultPlayerIndex = 2;
        }
        return resultPlayerIndex;
    }

    // close mapping UI to default state
    void CloseMappingToDefault()
    {
        ThinkGear_Help_Hint_BG.SetActiveRecursively(false);
        ThinkGear_Help_Hint_Setup1.SetActiveRecursively(false);
        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(false);
        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(false);
        ThinkGear_Help_Hint_CloseButton.SetActiveRecursively(false);
        ConnectButton.transform.localScale = new Vector3(1,1,1);
        // Releasing the flag lets ShowThinkGearConnectHelpHint open the panel again; this method
        // is reached directly from Start or by a delayed Invoke after a closing tween.
        ThinkGearManager.instance.isWindowExisted = false;
    }
    // Open mapping UI to default state
    void OpenMappingToDefault()
    {
        // Each session opens on step 1, showing background, first hint and close button while
        // steps 2 and 3 wait for CheckingMappingState.
        ThinkGear_Help_Hint_BG.SetActiveRecursively(true);
        ThinkGear_Help_Hint_Setup1.SetActiveRecursively(true);
        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(false);
        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(false);
        ThinkGear_Help_Hint_CloseButton.SetActiveRecursively(true);
    }
    #endregion
    #region worn incorrect check method
    // start to check worn incorrect 
    private void StartCheckingWornIncorrect()
    {
        // The guard keeps the five-second timer from restarting on every half-second bad sample.
        // The flag is not cleared when the timer finishes, so the panel can only be armed again
        // after this class's StopCheckingWornIncorrect runs on a quality-0 reading or a
        // disconnect.
        if (!isCheckingWornIncorrect)
        {
            isCheckingWornIncorrect = true;
            StartCoroutine("CheckingWornIncorrect");
        }
    }
    // stop to checking worn incorrect
    private void StopCheckingWornIncorrect()
    {
        if (isCheckingWornIncorrect)
        {
            StopCoroutine("CheckingWornIncorrect");
            isCheckingWornIncorrect = false;
        }
        // The panel goes back to zero scale and is deactivated, the same state
        // CheckingWornIncorrect shows it from.
        if (isShowWornIncorrect)
        {
            isShowWornIncorrect = false;
            tsOfWornIncorrect.SetActive(false);
            wornIncorrectPanel.transform.localScale = Vector3.zero;
            wornIncorrectPanel.SetActiveRecursively(false);
        }
    }
    #endregion
		
    #region Coroutine functions
    /// <summary>
    /// Polls every second while a session is open: multiplayer waits for both headsets to connect,
    /// single-player for headset 1, then shows the hint for the next unmapped player and hides
    /// everything once all are mapped. The signal coroutines do the actual mapping; this loop only
    /// reacts to playerReadyCount.
    /// </summary>
    IEnumerator CheckingMappingState()
    {
        while (bMappingPlayers)
        {
            //show connecting gm , bind data. these gm will show after 2 second
            if(thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
            {
                if (bMappingPlayers && thinkGearManager.IsHeadsetConnected() && thinkGearManager.IsHeadset2Connected())
                {
                    ThinkGear_Help_Hint_Setup1.SetActiveRecursively(false);
                    // The active checks stop the same step from being shown and reported again on
                    // every one-second pass.
                    if ((playerReadyCount == 0) && !ThinkGear_Help_Hint_Setup2.active)
                    {
                        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(true);
                        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(false);
                        if (thinkGearManager.delegateTGMMappingStep != null)
                            thinkGearManager.delegateTGMMappingStep(1);
                    }
                    else if ((playerReadyCount == 1) && !ThinkGear_Help_Hint_Setup3.active)
                    {
                        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(false);
                        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(true);
                        if (thinkGearManager.delegateTGMMappingStep != null)
                            thinkGearManager.delegateTGMMappingStep(2);
                        // After showing step 3 the loop pauses two extra seconds before its normal
                        // one-second wait.
                        yield return new WaitForSeconds(2f);
                    }
                    else if ((playerReadyCount == 2))
                    {
                        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(false);
                        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(false);
                        if (thinkGearManager.delegateTGMMappingStep != null)
                            thinkGearManager.delegateTGMMappingStep(3);
                        // The panel shrinks over one second and is reset once the tween ends;
                        // clearing bMappingPlayers also ends the while loop, and -1 stops
                        // MappingData from numbering further headsets.
                        TweenScale.Begin(ThinkGear_Help_MappingPanel, 1f, new Vector3(0,0,0));
                        Invoke("CloseMappingToDefault", 1f);
                        bMappingPlayers = false; 
                        playerReadyCount = -1;
                        StopCoroutine("CheckingMappingState");
                    }
                }
            }
            else if (thinkGearManager.myGameType == ThinkGearManager.GameMode.SinglePlayer)
            {
                // Single-player needs one player; since headset 1 is mapped on its first quality-0
                // reading even outside a session, the count may already be 1 here and the session
                // closes on the next pass.
                if (bMappingPlayers && thinkGearManager.IsHeadsetConnected())
                {
                    ThinkGear_Help_Hint_Setup1.SetActiveRecursively(false);
                    if ((playerReadyCount == 0) && !ThinkGear_Help_Hint_Setup2.active)
                    {
                        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(true);
                        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(false);
                        if (thinkGearManager.delegateTGMMappingStep != null)
                            thinkGearManager.delegateTGMMappingStep(1);
                    }
                    else if (playerReadyCount == 1)
                    {
                        ThinkGear_Help_Hint_Setup2.SetActiveRecursively(false);
                        ThinkGear_Help_Hint_Setup3.SetActiveRecursively(false);
                        if (thinkGearManager.delegateTGMMappingStep != null)
                            thinkGearManager.delegateTGMMappingStep(3);
                        TweenScale.Begin(ThinkGear_Help_MappingPanel, 1f, new Vector3(0,0,0));
                        Invoke("CloseMappingToDefault", 1f);
                        StopCoroutine("CheckingMappingState");
                        bMappingPlayers = false; 
                        playerReadyCount = -1;
                    }
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
	
    // checking signal of headset
    IEnumerator CheckingSignalHeadset1 ()
    {
        // Samples headset 1 every half second while it stays connected: 0 shows level 4, 1 to 99
        // level 3, 100 to 199 level 2 and 200 level 1. A reading above 200 matches no branch while
        // connected, so the shown level is left unchanged.
        while (thinkGearManager.IsHeadsetConnected())
        {
            waveQuality = thinkGearManager.GetWave_quality();
			
            if (waveQuality == 0)
            {
                headsetSignal.SetStateText(string.Empty);
                headsetSignal.SetSignal(4);
                normalWaveQuality = true;
                normalWaveTimeGapCount = 0;
                // A good reading cancels any pending worn-incorrect timer and hides the panel.
                StopCheckingWornIncorrect();
                // mapping palyer data
                if (bMappingPlayers || thinkGearManager.myGameType == ThinkGearManager.GameMode.SinglePlayer)
                {
                    if (!bIsMappinged1)
                    {
                        bIsMappinged1 = true;
                        int index = MappingData(1);
						
                        if (thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
                        {
                            //re mapping will change player 1 and 2 index
                            if (index == 1)
                            {
                                headsetSignal = signalStateLeft;
                                headsetSignal2 = signalStateRight;
                                headsetProgressBar = progressBarLeft;
                                headsetProgressBar.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER1;
                                headsetProgressBar2 = progressBarRight;
                                headsetProgressBar2.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER2;
                            }
                            else if (index == 2)
                            {
                                headsetSignal = signalStateRight;
                                headsetSignal2 = signalStateLeft;
                                headsetProgressBar = progressBarRight;
                                headsetProgressBar.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER2;
                                headsetProgressBar2 = progressBarLeft;
                                headsetProgressBar2.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER1;
                            }
                        }
						
                    }
                }
            }
            else if (waveQuality > 0 && waveQuality < 100)
            {
				
                if (normalWaveQuality)
                {
                    // With the counter at 0, as each good reading leaves it, the else branch runs
                    // and the drop is shown at once; only a negative counter defers it, growing by
                    // frame time plus 0.5 per sample.
                    if (normalWaveTimeGapCount < 0)
                    {
                        normalWaveTimeGapCount += Time.deltaTime + 0.5f;
                    }
                    else
                    {
                        headsetSignal.SetSignal(3);
                        normalWaveQuality = false;	
                        normalWaveTimeGapCount = 0;
                        // Poor readings on headset 1 arm the worn-incorrect timer; headset 2's
                        // readings never touch it.
                        StartCheckingWornIncorrect();
                    }
                }
                else
                {
                    headsetSignal.SetSignal(3);
                    normalWaveQuality = false;	
                    StartCheckingWornIncorrect();
                }
			
            }
            else if (waveQuality >= 100 && waveQuality <= 199)
            {
                if (normalWaveQuality)
                {
                    if (normalWaveTimeGapCount < 0)
                    {
                        normalWaveTimeGapCount += Time.deltaTime + 0.5f;
                    }
                    else
                    {
                        headsetSignal.SetSignal(2);
                        normalWaveQuality = false;	
                        normalWaveTimeGapCount = 0;
                        StartCheckingWornIncorrect();
                    }
                }
                else
                {
                    headsetSignal.SetSignal(2);
                    normalWaveQuality = false;	
                    StartCheckingWornIncorrect();
                }
		
            }
            else if (waveQuality == 200 && thinkGearManager.IsHeadsetConnected())
            {
                if (normalWaveQuality)
                {
                    if (normalWaveTimeGapCount < 0)
                    {
                        normalWaveTimeGapCount += Time.deltaTime + 0.5f;
                    }
                    else
                    {
                        headsetSignal.SetSignal(1);
                        normalWaveQuality = false;	
                        normalWaveTimeGapCount = 0;
                        StartCheckingWornIncorrect();
                    }
                }
                else
                {
                    headsetSignal.SetSignal(1);
                    normalWaveQuality = false;	
                    StartCheckingWornIncorrect();
                }
		
            }
            else if(!thinkGearManager.IsHeadsetConnected())
            {
                headsetSignal.SetSignal(0);
                normalWaveQuality = false;
                StopCheckingWornIncorrect();
            }
            yield return new WaitForSeconds (0.5f);
        }
    }
	
    // checking singal of headset 2
    IEnumerator CheckingSignalHeadset2 ()
    {
        // Same sampling and levels as headset 1, with three differences: mapping needs an open
        // session, poor readings never arm the worn-incorrect check, and level 0 is shown only for
        // a reading of 200 after the headset reports disconnected.
        while (thinkGearManager.IsHeadset2Connected())
        {
            waveQuality2 = thinkGearManager.GetWave_quality2();
            if (waveQuality2 == 0)
            {
                headsetSignal2.SetStateText(string.Empty);
                headsetSignal2.SetSignal(4);
                normalWaveQuality2 = true;
                normalWaveTimeGapCount2 = 0;
                if (bMappingPlayers && !bIsMappinged2)
                {
                    bIsMappinged2 = true;
                    int index = MappingData(2);
                    if (thinkGearManager.myGameType == ThinkGearManager.GameMode.Multiplayer)
                    {
                        //re mapping will change player 1 and 2 index
                        if (index == 1)
                        {
                            headsetSignal = signalStateRight;
                            headsetSignal2 = signalStateLeft;
                            headsetProgressBar = progressBarRight;
                            headsetProgressBar.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER2;
                            headsetProgressBar2 = progressBarLeft;
                            headsetProgressBar2.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER1;
                        }
                        else if (index == 2)
                        {
                            headsetSignal = signalStateLeft;
                            headsetSignal2 = signalStateRight;
                            headsetProgressBar = progressBarLeft;
                            headsetProgressBar.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER1;
                            headsetProgressBar2 = progressBarRight;
                            headsetProgressBar2.currentPlayerIndex = ThinkGearUIProgressBar.PlayerProgressBarIndex.PLAYER2;
                        }
                    }
                }
            }
            else if (waveQuality2 > 0 && waveQuality2 < 100)
            {
                if (normalWaveQuality2)
                {
                    if (normalWaveTimeGapCount2 < 0)
                    {
                        normalWaveTimeGapCount2 += Time.deltaTime + 0.5f;
                    }
                    else
                    {
                        headsetSignal2.SetSignal(3);
                        normalWaveQuality2 = false;	
                        normalWaveTimeGapCount2 = 0;
                    }
                }
                else
                {
                    headsetSignal2.SetSignal(3);
                    normalWaveQuality2 = false;	
                }
			
            }
            else if (waveQuality2 >= 100 && waveQuality2 <= 199)
            {
                if (normalWaveQuality2)
                {
                    if (normalWaveTimeGapCount2 < 0)
                    {
                        normalWaveTimeGapCount2 += Time.deltaTime + 0.5f;
                    }
                    else
                    {
                        headsetSignal2.SetSignal(2);
                        normalWaveQuality2 = false;	
                        normalWaveTimeGapCount2 = 0;
                    }
                }
                else
                {
                    headsetSignal2.SetSignal(2);
                    normalWaveQuality2 = false;
                }
		
            }
            else if (waveQuality2 == 200 && thinkGearManager.IsHeadset2Connected())
            {
                if (normalWaveQuality2)
                {
                    if (normalWaveTimeGapCount2 < 0)
                    {
                        normalWaveTimeGapCount2 += Time.deltaTime + 0.5f;
                    }
                    else
                    {
                        headsetSignal2.SetSignal(1);
                        normalWaveQuality2 = false;	
                        normalWaveTimeGapCount2 = 0;
                    }
                }
                else
                {
                    headsetSignal2.SetSignal(1);
                    normalWaveQuality2 = false;
                }
		
            }
            else if (waveQuality2 == 200 && !thinkGearManager.IsHeadset2Connected())
            {
                headsetSignal2.SetSignal(0);

                normalWaveQuality2 = false;
            }
            yield return new WaitForSeconds (0.5f);
        }
    }
    /// <summary>
    /// Waits five seconds, then shows the panel from zero scale and activates tsOfWornIncorrect;
    /// StopCheckingWornIncorrect stops it by name if a good reading arrives first.
    /// </summary>
    IEnumerator CheckingWornIncorrect()
    {
        yield return new WaitForSeconds(5f);
		
        if (!isShowWornIncorrect)
        {
            isShowWornIncorrect = true;
            wornIncorrectPanel.transform.localScale = Vector3.zero;
            wornIncorrectPanel.SetActiveRecursively(true);
            tsOfWornIncorrect.SetActive(true);
        }

    }
	
    #endregion
    #region Delegate / Call Back functions
    //call back from headset 1 connect
    void DelegateMessageHeadsetConnected(bool isConnected)
    {
        // A connect starts the half-second sampling; a disconnect stops it, cancels the
        // worn-incorrect check and shows level 0, which starts the widget's cycling sprite if it
        // is not already running.
        if (isConnected )
        {
            StartCoroutine("CheckingSignalHeadset1");
        }
        else
        {
            StopCoroutine("CheckingSignalHeadset1");
            StopCheckingWornIncorrect();
            // Any exception from updating the widget is logged rather than thrown back into the
            // manager's callback.
            try
            {
                headsetSignal.SetSignal(0);
                normalWaveQuality = false;
            }
            catch (System.Exception e)
            {
                Debug.Log("DelegateMessageHeadsetConnected = " + e.Message);
            }
        }
    }
    //call back from headset 2 connect
    void DelegateMessageHeadset2Connected(bool isConnected)
    {
        // Same as headset 1 but without the worn-incorrect step or exception handling.
        if (isConnected )
        {
            StartCoroutine("CheckingSignalHeadset2");
        }
        else
        {
            StopCoroutine("CheckingSignalHeadset2");
            headsetSignal2.SetSignal(0);
            normalWaveQuality2 = false;

        }
    }
    #endregion
    #region public properties
    /// <summary>
    /// Returns whichever bar currently carries headset 1's data; mapping can swap it, so callers
    /// should read this again after a session rather than keep the reference.
    /// </summary>
    public ThinkGearUIProgressBar HeadsetProgressBar {
        get { 
            return headsetProgressBar;
        }
    }
    public ThinkGearUIProgressBar HeadsetProgressBar2 {
        get { 
            return headsetProgressBar2;
        }
    }
    #endregion
    
}
