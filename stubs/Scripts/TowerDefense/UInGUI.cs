// Stand-in for the tower-defence kit's in-game UI (UInGUI): gives each build button its tower, and a tap
// on a build button puts that tower in its power model (charging by the headset reading: the tower icon's
// StartPower, the headset bar showing attention or, for MM and SS, meditation) and raises
// delegateIntoPowerModel(button index); the help button raises delegateOnhelp; GameStart counts down the
// given seconds at the given game speed, then starts the game and raises delegateOnGameStart;
// ShowArrow/DisableArrow place and hide the power-line arrow on the meter; a won game opens the victory pages.
using UnityEngine;

public class UInGUI : MonoBehaviour
{
    public static UInGUI instance;

    public Callback delegateOnGameStart;
    public Callback<int> delegateIntoPowerModel;
    public Callback delegateOnhelp;

    // The build buttons and the tower each builds (also the name of its icon sprite), in the same order.
    public GameTowerIcon[] buildButtons = new GameTowerIcon[0];
    public string[] towerNames = new string[0];
    public GameObject helpButton;
    public GameObject powerArrow;
    // The victory pages, opened when the game is won.
    public GameObject winPanel;

    [HideInInspector]
    public GameTowerIcon currentTower;
    // Seconds left before the game starts; below zero when no start is pending.
    float timeToStart = -1f;

    void Awake()
    {
        instance = this;
        for (int i = 0; i < buildButtons.Length; i++)
        {
            buildButtons[i].towerName = towerNames[i];
            buildButtons[i].towerIconName = towerNames[i];
        }
    }

    void Start()
    {
        foreach (GameTowerIcon button in buildButtons)
            UIEventListener.Get(button.gameObject).onPress += OnBuildButtonPress;
        if (helpButton != null)
            UIEventListener.Get(helpButton).onPress += OnHelpPress;
        powerArrow.SetActive(false);
    }

    void OnEnable()
    {
        GameControl.onGameOverE += OnGameOver;
    }

    void OnDisable()
    {
        GameControl.onGameOverE -= OnGameOver;
    }

    void Update()
    {
        if (timeToStart < 0f)
            return;
        timeToStart -= Time.deltaTime;
        if (timeToStart <= 0f)
        {
            timeToStart = -1f;
            GameControl.gameState = _GameState.Started;
            Debug.Log("UInGUI: game started");
            if (delegateOnGameStart != null)
                delegateOnGameStart();
        }
    }

    public void GameStart(float seconds, float timeScale = 1f)
    {
        Time.timeScale = timeScale;
        timeToStart = seconds;
    }

    void OnBuildButtonPress(GameObject button, bool isPressed)
    {
        if (isPressed)
            return;
        GameTowerIcon tower = button.GetComponent<GameTowerIcon>();
        if (tower == currentTower)
            return;
        if (currentTower != null)
            currentTower.StopPower();
        currentTower = tower;
        ThinkGearManager.ShowPlayerProgressBar(tower.towerName == "MM" || tower.towerName == "SS" ? ThinkGearUIProgressBar.ShowType.MED : ThinkGearUIProgressBar.ShowType.ATT);
        tower.StartPower();
        if (delegateIntoPowerModel != null)
            delegateIntoPowerModel(tower.indexOfBuildButtons);
    }

    void OnHelpPress(GameObject button, bool isPressed)
    {
        if (!isPressed && delegateOnhelp != null)
            delegateOnhelp();
    }

    void OnGameOver(bool isWin)
    {
        currentTower = null;
        DisableArrow();
        if (isWin && winPanel != null)
            winPanel.SetActive(true);
    }

    public void ShowArrow(float y)
    {
        powerArrow.SetActive(true);
        Vector3 p = powerArrow.transform.localPosition;
        powerArrow.transform.localPosition = new Vector3(p.x, y, p.z);
    }

    public void DisableArrow()
    {
        powerArrow.SetActive(false);
    }
}
