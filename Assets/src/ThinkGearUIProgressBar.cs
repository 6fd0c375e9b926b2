using UnityEngine;
using System.Collections;


/// <summary>
/// Drives an attention bar and a meditation bar for one player, sampling values every 0.5 s and
/// easing each slider toward them by at most 0.25 per second.
/// </summary>
public class ThinkGearUIProgressBar : MonoBehaviour
{

    private const float delayTimeOfGetValue = 0.5f;
    public ShowType currentShowType;
    public PlayerProgressBarIndex currentPlayerIndex;
    // record last value
    private ShowType preType;
    private bool isChangeShowType;
    private float preParAtt;
    private float preParMed;
    // stop update value if isStartData = false
    [HideInInspector]
    public bool isStartData = true;
    private float speedOfProgessbar = 0.25f;
    public UISlider proBar_ATT;
    public UISlider proBar_MED;

    //value that transfer from unity ui progress to 3dsmax att and med progress bar
    private float scaleParY;

    //gm manager script reference
    private ThinkGearManager gm;
    //get thinkgear device value error / is canespy att / med signal
    private bool thinkGearCanChange;
    private bool thinkGearCanChange2;
    // att value real time
    private float curAttValue;
    // med value real time
    private float curMedValue;
    // update value real time
    private float delayTimeCountOfGetValue;
    // start update value if isStart = true
    private bool isStartUpdateValue;

    public enum ShowType { NULL, ATT, MED }
    public enum PlayerProgressBarIndex {PLAYER1, PLAYER2} ;

    void Start ()
    {
        gm = FindObjectOfType(typeof(ThinkGearManager)) as ThinkGearManager;
        UIWidget[] ws = proBar_ATT.GetComponentsInChildren<UIWidget>();
        for(int i=0; i<ws.Length; i++)
        {
            // Starts fully transparent; the bars become visible only when CurrentShowType is set
            // to ATT or MED.
            ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 0);
        }
        ws = proBar_MED.GetComponentsInChildren<UIWidget>();
        for(int i=0; i<ws.Length; i++)
        {
            ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 0);
        }
    }

    //start coroutine vi isStartUpdate
    void OnEnable()
    {
        isStartUpdateValue = true;
    }
	
    //stop Coroutine vi isStartUpdate
    void OnDisable()
    {
        isStartUpdateValue = false;
    }
	
    //update 
    void Update()
    {
        if(isStartUpdateValue)
        {
            // Sampling throttle: with a 0.02 s frame, about 25 frames pass between reads of the
            // manager.
            if (delayTimeCountOfGetValue < delayTimeOfGetValue)
            {
                delayTimeCountOfGetValue += Time.deltaTime;
            }
            else
            {
                delayTimeCountOfGetValue = 0; // reset delay time;
                if (gm != null)
                {
                    if (currentPlayerIndex == PlayerProgressBarIndex.PLAYER1)
                    {
                        if(isStartData)
                        {
                            // Manager values run 0–100 and are scaled to the 0–1 slider range, so
                            // 73 becomes 0.73.
                            curAttValue = gm.GetAttention() / 100f;
                            curMedValue = gm.GetMeditation() / 100f;
                        }					
                        else
                        {
                            curAttValue = 0;
                            curMedValue	= 0;
                        }
                    }
                    else if (currentPlayerIndex == PlayerProgressBarIndex.PLAYER2)
                    {
                        if(isStartData)
                        {
                            curAttValue = gm.GetAttention2() / 100f;
                            curMedValue = gm.GetMeditation2() / 100f;
                        }					
                        else
                        {
                            curAttValue = 0;
                            curMedValue = 0;
                        }
                    }
                }
            }

            //update att progess bar
            if(proBar_ATT.sliderValue > curAttValue)
            {
                // Step toward the target without overshooting: at 0.8 toward 0.7 with a 0.1 s
                // frame, the step is 0.025 to 0.775. Once within one step, the slider lands
                // exactly on the target.
                proBar_ATT.sliderValue -= proBar_ATT.sliderValue - (Time.deltaTime * speedOfProgessbar) < curAttValue ? proBar_ATT.sliderValue - curAttValue : Time.deltaTime * speedOfProgessbar;
            }
            else if(proBar_ATT.sliderValue < curAttValue)
            {
                proBar_ATT.sliderValue += proBar_ATT.sliderValue + (Time.deltaTime * speedOfProgessbar) > curAttValue ? curAttValue - proBar_ATT.sliderValue : Time.deltaTime * speedOfProgessbar;
            }

            //update med progess bar
            if(proBar_MED.sliderValue > curMedValue)
            {
                proBar_MED.sliderValue -= proBar_MED.sliderValue - (Time.deltaTime * speedOfProgessbar) < curMedValue ? proBar_MED.sliderValue - curMedValue : Time.deltaTime * speedOfProgessbar;
            }
            else if(proBar_MED.sliderValue < curMedValue)
            {
                proBar_MED.sliderValue += proBar_MED.sliderValue + (Time.deltaTime * speedOfProgessbar) > curMedValue ? curMedValue - proBar_MED.sliderValue : Time.deltaTime * speedOfProgessbar;
            }
        }
    }
    /// <summary>
    /// ///////ienumerator for update progress bar real time
    /// </summary>
    IEnumerator UpdateProgressBar()
    {
        yield return null;
    }
    /// <summary>
    /// ///reset progress bar when current show progress bar type change
    /// 	 * ShowType.NULL = reset progress and turn off debug ui
    /// 	* ShowType.ATT = reset att progress and turn off debug ui of med
    /// 	* 	ShowType.MED = reset med progress and turn off debug ui of att
    /// 	*/
    public ShowType CurrentShowType {
        get { 
            return currentShowType;
        }
        set { 
			
            currentShowType = value;

            // Widgets are re-tinted only when the type actually changes, so repeated sets of the
            // same type do nothing.
            if (currentShowType != preType)
            {
                isChangeShowType = true;
                preType = currentShowType; // update last value
            }

            //reset progress var when player change to other game mode;
            if (isChangeShowType)
            { // isChangeShowType = false by set from game scripts
                switch (currentShowType)
                {
                case ShowType.NULL:
				
                    UIWidget[] ws = proBar_ATT.GetComponentsInChildren<UIWidget>();
                    for(int i=0; i<ws.Length; i++)
                    {
                        ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 0);
                    }
                    ws = proBar_MED.GetComponentsInChildren<UIWidget>();
                    for(int i=0; i<ws.Length; i++)
                    {
                        ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 0);
                    }
				
                    break;
                case ShowType.ATT:
				
				
                    ws = proBar_ATT.GetComponentsInChildren<UIWidget>();
                    for(int i=0; i<ws.Length; i++)
                    {
                        // The child named "Lighting" keeps its own alpha and is never made opaque
                        // here.
                        if(ws[i].name != "Lighting")
                        {
                            ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 1);
                        }
                    }
                    ws = proBar_MED.GetComponentsInChildren<UIWidget>();
                    for(int i=0; i<ws.Length; i++)
                    {
                        ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 0);
                    }
				
				
                    break;
                case ShowType.MED:
				
				
                    ws = proBar_ATT.GetComponentsInChildren<UIWidget>();
                    for(int i=0; i<ws.Length; i++)
                    {
                        ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 0);
                    }
                    ws = proBar_MED.GetComponentsInChildren<UIWidget>();
                    for(int i=0; i<ws.Length; i++)
                    {
                        if(ws[i].name != "Lighting")
                        {
                            ws[i].color = new Color(ws[i].color.r, ws[i].color.g, ws[i].color.b, 1);
                        }
                    }
				
                    break;
                }
                isChangeShowType = false; // reset trigger
            }			
        }
    }
    public float GetAtt()
    {
        return proBar_ATT.sliderValue;
    }
    public float GetMed()
    {
        return proBar_MED.sliderValue;
    }
}
