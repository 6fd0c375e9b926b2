/*
 * Shows one tower's build button, with its resource count, and lets the player earn that resource
 * by holding a brainwave reading at or above a per-tower threshold. Start reads the threshold and
 * hold time for towerName, and OnEnable/OnDisable subscribe to and unsubscribe from the game-over
 * and resource events. StartPower runs the PowerWorking coroutine, which each frame adds time
 * while the reading stays high and grants one resource once powerTime is reached. StopPower or
 * StopPowerIcon clear isPowerWorking so the loop exits and cleans up.
 */
using UnityEngine;
using System.Collections;

public class GameTowerIcon : MonoBehaviour
{
    /// <summary>
    /// Shared by every icon: true while any icon is held down, false on any release.
    /// </summary>
    public static bool isSelected = false;
    [HideInInspector]
    public string towerName = string.Empty;
    [HideInInspector]
    public string towerIconName = string.Empty;
    public int indexOfBuildButtons;
    public UILabel labelResource;
    public UISprite spriteIcon;
    public UISprite buildPowerBMG;

    bool isInstanced = false;
    /// <summary>
    /// powerValueLine is the reading threshold and powerTime the seconds needed above it, both
    /// looked up from towerName in Start.
    /// </summary>
    float powerValueLine; float powerTime;
    /// <summary>
    /// Seconds accumulated toward the next resource; it is kept when the reading drops below the
    /// threshold and only reset after a grant.
    /// </summary>
    float powerTimeCounting; float powerSameCountTime;
    float powerSameCountValue;
    bool isPowerWorking;
    private TweenColor tc;

    public UISlider powerSlider;
    public UISprite powerSliderBackground;
    public UIFilledSprite powerSliderForeground;

    public AudioClip audioOfPowerModel;
    public AudioClip audioOfPowerMakeOne;

    public ParticleCollector powerEffectController;
    public ParticleEmitter powerMakedEffect;

    void Start ()
    {
        isInstanced = true;

        //get tower index by name
        indexOfBuildButtons = int.Parse(name.Substring(name.Length - 1, 1));

        powerValueLine = GetResourceValueLineOfTGM(towerName);
        powerTime = GetResourceValueTimeOfTGM(towerName);

        if (buildPowerBMG) //hide the highlight sprite
            buildPowerBMG.enabled = false;
        InitPowerSprite();
    }


    void OnEnable ()
    {
        GameControl.onGameOverE += OnGameOver;
        // The label is refreshed right away so it is current without waiting for the next resource
        // event.
        GameControl.onResourceE += OnResource;

        OnResource();
    }

    void OnDisable ()
    {
        // Unsubscribing mirrors OnEnable so a disabled icon gets no event calls and is not
        // subscribed twice on re-enable.
        GameControl.onGameOverE -= OnGameOver;
        GameControl.onResourceE -= OnResource;

        //reset power sprite
        isPowerWorking = false;
        StopCoroutine("PowerWorking");
        if (powerEffectController)
            powerEffectController.Stop();
        DisablePowerSlider();
        
        if (tc != null)
            DestroyImmediate(tc);
        
        if (buildPowerBMG != null) {
            buildPowerBMG.color = Color.white;
            buildPowerBMG.enabled = false;
        }
        
    }

    void InitPowerSprite ()
    {
        if (!powerSlider)
            return;
        powerSlider.sliderValue = 0;
        //name should be like "BJDisable" or "BJ"
        if (!string.IsNullOrEmpty(towerIconName))
        {
            // Sprite names follow the pair convention: the disabled look is the icon name plus
            // "Disable".
            powerSliderBackground.spriteName = towerIconName + "Disable";
            powerSliderForeground.spriteName = towerIconName;
        }
        else
            Debug.Log("your towerIconName setting error!! please make sure use in GameTowerIcon.cs define.");
        powerSlider.gameObject.SetActiveRecursively(false);
    }

    void showPowerSlider ()
    {
        powerSlider.gameObject.SetActiveRecursively(true);
        // DisablePowerSlider turns each widget off one by one, and activating the GameObject does
        // not turn them back on, so they are re-enabled here.
        UIWidget[] widgets = powerSlider.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget item in widgets)
            item.enabled = true;
    }

    void DisablePowerSlider ()
    {
        if (powerSlider == null)
            return;
        powerSlider.sliderValue = 0;
        UIWidget[] widgets = powerSlider.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget item in widgets)
            item.enabled = false;
        powerSlider.gameObject.SetActiveRecursively(false);
    }

    public void ShowSliderIcon ()
    {
        // Restores the saved progress, e.g. 2.5 of 5 seconds gives 0.5.
        powerSlider.sliderValue = Mathf.Clamp01(powerTimeCounting / powerTime);
    }

    public void StartPower ()
    {
        AudioSource.PlayClipAtPoint(audioOfPowerModel, Vector3.zero);
        isPowerWorking = true;
        StartCoroutine(PowerWorking());
        if (UInGUI.instance != null)
        {
            // The arrow marks the threshold with the same linear mapping used for the effect's
            // height; a 0.5 threshold gives 0.5 × 305.6454 − 156.8444 ≈ −4.02.
            UInGUI.instance.ShowArrow(powerValueLine * 305.6454f + (-156.8444f));
        }
    }

    public void StopPower ()
    {
        isPowerWorking = false;
        //reset the power line
        if (UInGUI.instance != null)
            UInGUI.instance.DisableArrow();
    }

    public void StopPowerIcon ()
    {
        ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.NULL);
        // Setting this to 1 makes PowerWorking leave the slider visible when its loop ends, unlike
        // StopPower.
        PlayerPrefs.SetInt("StillTowerColor", 1);
        isPowerWorking = false;

        //reset the power line
        if (UInGUI.instance != null)
            UInGUI.instance.DisableArrow();
    }

    //the UISprite part
    IEnumerator PowerWorking ()
    {
        buildPowerBMG.enabled = true;
        tc = TweenColor.Begin(buildPowerBMG.gameObject, 0.5f, new Color(buildPowerBMG.color.r, buildPowerBMG.color.g, buildPowerBMG.color.b, 0.3f));
        tc.style = UITweener.Style.PingPong;

        //show power status with slider
        showPowerSlider();

        while (isPowerWorking)
        {
            // Yielding first spreads the checks over frames, one per frame.
            yield return null;
            if (ThinkGearManager.instance != null)
            {
                float getValue = 0;
                // MM and SS towers read the meditation value; all other towers read attention.
                if (towerName.Equals("MM") || towerName.Equals("SS"))
                {
                    getValue = ThinkGearManager.instance.GetProgressMed();
                }
                else
                {
                    getValue = ThinkGearManager.instance.GetProgressAtt();
                }
                if (getValue >= powerValueLine)
                {
                    // The effect is started once and then only moved while it keeps playing, so it
                    // is not restarted each frame.
                    if (!powerEffectController.isPlaying)
                    {
                        Vector3 pos = powerEffectController.gameObject.transform.localPosition;
                        // Puts the effect at the reading's height on the meter (as the arrow's).
                        pos.Set(powerEffectController.gameObject.transform.localPosition.x, getValue * 305.6454f - 156.8444f, powerEffectController.gameObject.transform.localPosition.z);
                        powerEffectController.gameObject.transform.localPosition = pos;
                        powerEffectController.Play(gameObject.transform.position);
                    }
                    else
                    {
                        Vector3 pos = powerEffectController.gameObject.transform.localPosition;
                        pos.Set(powerEffectController.gameObject.transform.localPosition.x, getValue * 305.6454f - 156.8444f, powerEffectController.gameObject.transform.localPosition.z);
                        powerEffectController.gameObject.transform.localPosition = pos;
                    }

                    if (powerTimeCounting < powerTime)
                    {
                        // Progress builds by frame time; at 60 fps and a 5 second powerTime it
                        // takes about 300 frames above the threshold.
                        powerTimeCounting += Time.deltaTime;
                        powerSlider.sliderValue = Mathf.Clamp01(powerTimeCounting / powerTime);
                    }
                    else
                    {
                        powerSlider.sliderValue = 0;
                        powerTimeCounting = 0;

                        // Grants one unit of this tower's resource, and the counter starts again
                        // from zero.
                        GameControl.GainResource(GetResourceIndexByTowerName(towerName), 1);
                        if (audioOfPowerMakeOne != null)
                            AudioSource.PlayClipAtPoint(audioOfPowerMakeOne, Vector3.zero);
                        if (powerMakedEffect != null)
                            powerMakedEffect.Emit(3);
                    }
                }
                else if (powerEffectController.isPlaying)
                    powerEffectController.Stop();
            }



        }
        powerEffectController.Stop();
        // PlayerPrefs persists between sessions, so a 1 left by StopPowerIcon keeps the slider
        // shown on later stops until it is set back to 0.
        if (PlayerPrefs.GetInt("StillTowerColor") == 0)
        {
            DisablePowerSlider();
        }
        if (tc != null)
            DestroyImmediate(tc);
        buildPowerBMG.color = Color.white;
        buildPowerBMG.enabled = false;

    }

    void OnPress (bool isPressed)
    {
        if (isPressed)
            isSelected = true;
        else
            isSelected = false;
    }

    void OnGameOver (bool isWin)
    {
        //avoid to use clickpoint event
        collider.enabled = false;
        // Deactivating the object also runs OnDisable, which unsubscribes and resets the power
        // display.
        gameObject.SetActiveRecursively(false);
    }

    public void OnResource ()
    {
        if (labelResource == null)
            return;
        if (ResourceManager.resourceManager == null)
            return;
        int[] allResVal = GameControl.GetAllResourceVal();
        int tarResIndex = GetResourceIndexByTowerName(towerName);
        if (tarResIndex != -1)
        {
            labelResource.text = allResVal[tarResIndex].ToString();
            // At zero or below the icon switches to its "Disable" sprite; with resources it uses
            // the plain name.
            if (allResVal[tarResIndex] <= 0)
            {
                if (!string.IsNullOrEmpty(towerIconName))
                    spriteIcon.spriteName = towerIconName + "Disable";
            }
            else
            {
                if (!string.IsNullOrEmpty(towerIconName))
                    spriteIcon.spriteName = towerIconName;
            }
        }
    }

    #region Static Callback Function
    /// <summary>
    /// Gets the index of the resource by tower name.
    /// </summary>
    /// <returns>The resource index by tower name.</returns>
    /// <param name="tName">T name.</param>
    public static int GetResourceIndexByTowerName (string tName)
    {
        // Maps the five tower names to resource indices 0 to 4; any other name gives −1, which
        // OnResource skips.
        if (tName.Equals("SDK"))
            return 0;
        if (tName.Equals("MM"))
            return 1;
        if (tName.Equals("DD"))
            return 2;
        if (tName.Equals("SS"))
            return 3;
        if (tName.Equals("BJ"))
            return 4;
        return -1;
    }

    /// <summary>
    /// Gets the resource value of tgm.
    /// </summary>
    /// <returns>The resource value of tgm.</returns>
    /// <param name="tName">T name.</param>
    public static float GetResourceValueLineOfTGM (string tName)
    {
        // Reading thresholds on a 0 to 1 scale; an unknown name gives 0.
        if (tName.Equals("SDK"))
            return 0.5f;
        if (tName.Equals("MM"))
            return 0.5f;
        if (tName.Equals("DD"))
            return 0.55f;
        if (tName.Equals("SS"))
            return 0.6f;
        if (tName.Equals("BJ"))
            return 0.6f;
        return 0;
    }

    public static float GetResourceValueTimeOfTGM (string tName)
    {
        // Every known tower needs 5 seconds; other names give 0.
        if (tName.Equals("SDK"))
            return 5f;
        if (tName.Equals("MM"))
            return 5f;
        if (tName.Equals("DD"))
            return 5f;
        if (tName.Equals("SS"))
            return 5f;
        if (tName.Equals("BJ"))
            return 5f;
        return 0;
    }

    /// <summary>
    /// Gets the x axis offset with center.
    /// </summary>
    /// <returns>The x axis offset with center.</returns>
    /// <param name="tName">T name.</param>
    public float GetXAxisOffsetWithCenter (string tName)
    {
        // Returns 0 for every name.
        if (tName.Equals("SDK"))
            return 0;
        if (tName.Equals("MM"))
            return 0;
        if (tName.Equals("DD"))
            return 0;
        if (tName.Equals("SS"))
            return 0;
        if (tName.Equals("BJ"))
            return 0;
        return 0;
    }
    #endregion
}
