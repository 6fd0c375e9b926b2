/*
 * Homepage controller. Start plays the intro, in which the logo tweens down from y 500 while the
 * option panel and start button begin at zero scale, and loads the saved music, effect and
 * language settings into the checkboxes. InstanceObjects then enables the camera after a frame
 * and, on a timed sequence, instantiates the map-selection and handbook prefabs and grows the
 * start button and options. The other handlers answer UI events: sliding the options in and out,
 * opening map selection or the handbook, quitting, and storing each checkbox.
 */
using UnityEngine;
using System.Collections;

public class GameMainSenceHomepage : MonoBehaviour {
    const string PATH_HANDBOOK = "Main/UIMain_Handbook";
    const string PATH_SELECTMAP = "Main/UIMain_SelectMap";
    public Camera curCamera;
    public GameObject logoTitleObject;
    public GameObject optionObject;
    public GameObject buttonStartGame;
    public GameObject buttonPopup;
    public GameObject buttonPopback;
    public UICheckbox cbMusic;
    public UICheckbox cbButtonEffect;
    public UICheckbox cbEnglish;
    private TweenPosition twPosOptionRoot;
    private TweenScale twScaStartButton;

	// Use this for initialization
	void Start () {
        ThinkGearManager.ShowPlayerProgressBar(ThinkGearUIProgressBar.ShowType.NULL);
        // The camera stays off until InstanceObjects enables it a frame later.
        curCamera.enabled = false;
        logoTitleObject.transform.localPosition = new Vector3(0, 500, 0);
        optionObject.transform.localScale = Vector3.zero;
        buttonStartGame.transform.localScale = Vector3.zero;
        TweenPosition twPosLogoTitle = TweenPosition.Begin(logoTitleObject, 0.5f, Vector3.zero);
        twPosLogoTitle.steeperCurves = true;
        buttonPopback.SetActiveRecursively(false);
        StartCoroutine(InstanceObjects());

        //init
        if (PlayerPrefs.GetInt("isGameHaveOpened") == 0)
        {
            // GetInt returns 0 for a missing key, so on the first launch music and button effects
            // default to on.
            PlayerPrefs.SetInt("isGameHaveOpened", 1);
            PlayerPrefs.SetInt("isMusicOpened", 1);
            PlayerPrefs.SetInt("isButtonEffectOpened", 1);
        }

        if (PlayerPrefs.GetInt("isMusicOpened") == 1)
        {
            this.cbMusic.isChecked = true;
        }
        else
        {
            this.cbMusic.isChecked = false;
        }

        if (PlayerPrefs.GetInt("isButtonEffectOpened") == 1)
        {
            this.cbButtonEffect.isChecked = true;
        }
        else
        {
            this.cbButtonEffect.isChecked = false;
        }

        // Only the English value changes anything here: the checkbox is ticked and the logo sprite
        // is swapped.
        if (PlayerPrefs.GetString("Language") == "English")
        {
            this.cbEnglish.isChecked = true;
            this.transform.FindChild("Camera_homepage/Anchor topleft/Panel/Sprite (Bmg_Logo)").GetComponent<UISprite>().spriteName="Bmg_Logo_En";
        }
    }

    void OnOptionPopup()
    {
        if (twPosOptionRoot != null)//如果Tween_Position存在
        {
            DestroyImmediate(twPosOptionRoot);//立即删除
        }
        // Swaps the popup and popback buttons so only the action that applies is offered.
        this.buttonPopback.SetActiveRecursively(true);
        this.buttonPopup.SetActiveRecursively(false);
        // Slides the options to x 80 over 0.5 seconds and keeps the current y; OnOptionPopback
        // slides them back to x -255.
        twPosOptionRoot = TweenPosition.Begin(optionObject, 0.5f, new Vector3(80, optionObject.transform.localPosition.y, 0));
        
    }

    void OnOptionPopback()
    {
        if (twPosOptionRoot != null)//如果Tween_Position存在
        {
            DestroyImmediate(twPosOptionRoot);//立即删除
        }
        this.buttonPopback.SetActiveRecursively(false);
        this.buttonPopup.SetActiveRecursively(true);
        twPosOptionRoot = TweenPosition.Begin(optionObject, 0.5f, new Vector3(-255, optionObject.transform.localPosition.y, 0));
    }

    void OnGameSelect()
    {
        curCamera.enabled = false;
        // Relies on GameMainSelectMap.instance, which is set by the selection prefab that
        // InstanceObjects creates; GameMainSelectMap.OnButtonBack re-enables both cameras turned
        // off here.
        GameMainSelectMap.instance.gameObject.SetActiveRecursively(true);
        //关闭ui
        Camera backgroundCamera = GameObject.Find("UI Root (2D) Background/Camera").GetComponent<Camera>();
        if (backgroundCamera != null)
        {
            backgroundCamera.enabled = false;
        }

    }

    void OnGameQuit()
    {
        Debug.Log("quitButton is pressed");
        Application.Quit();
    }

    void OnHandbook()
    {
        GameMainHandBook.instance.Show();
    }

    void OnMusicActivate(bool isChecked)
    {
        if (isChecked)
        {
            AudioManager.audioManager.SetVolume(1);

        }
        else
        {
            AudioManager.audioManager.SetVolume(0);
        }

        // Stored as 1 or 0, which matches the check in Start.
        PlayerPrefs.SetInt("isMusicOpened", isChecked ? 1 : 0);
        
    }

    void OnEffectActivate(bool isChecked)
    {
        
        if (isChecked)
        {
            // Sets the volume NGUI plays its interface sounds at.
            NGUITools.soundVolume =  1;
        }
        else
        {
            NGUITools.soundVolume =  0;
        }
        PlayerPrefs.SetInt("isButtonEffectOpened", isChecked ? 1 : 0);
    }

    void OnEnglishActivate(bool isChecked)
    {
        if (isChecked)
        {
            // Changes only the Localization language; no PlayerPrefs key is written here.
            Localization.instance.currentLanguage = "English";
        }
        else
        {
            Localization.instance.currentLanguage = "Chinese";
        }
    }

    IEnumerator InstanceObjects()
    {
        yield return null;
        curCamera.enabled = true;
        // The waits stagger the intro: the selection prefab appears at about 0.7 s, the start
        // button and handbook 0.3 s later, and unused assets are unloaded after another 0.5 s.
        yield return new WaitForSeconds(0.7f);
        Instantiate(Resources.Load(PATH_SELECTMAP));
        yield return new WaitForSeconds(0.3f);
        twScaStartButton = TweenScale.Begin(buttonStartGame, 0.7f, new Vector3(1,1,1));
        // The handbook is placed at x 3000, away from the homepage view.
        Instantiate(Resources.Load(PATH_HANDBOOK), new Vector3(3000,0,0), Quaternion.identity);
        TweenScale.Begin(optionObject, 0.5f, new Vector3(1, 1, 1));
        yield return new WaitForSeconds(0.5f);
        Resources.UnloadUnusedAssets();
    }

    IEnumerator InstanceThinkgear()
    {
        yield return null;
        Instantiate(Resources.Load("ThinkGearManager"));
        Resources.UnloadUnusedAssets();
    }
}
