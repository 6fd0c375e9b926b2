/*
 * Entry controller for the main scene. Awake sets Chinese as the localization language, resets the
 * time scale and publishes the singleton. The coroutine started in Start then spawns the
 * ThinkgearManager and homepage prefabs, and OnLevelGo starts a level.
 */
using UnityEngine;
using System.Collections;

public class GameMainSenceUI : MonoBehaviour {
    public static GameMainSenceUI instance;
    const string PATH_TGM = "ThinkgearManager";
    const string PATH_MAIN_HOMEPAGE = "Main/UIMain_HomePage";
    public GameObject loading;
    public GameObject tutorialDemo;

	// Use this for initialization
	void Awake () {
        Localization.instance.currentLanguage = "Chinese";
        Time.timeScale = 1.0f;
        instance = this;
        if (PlayerPrefs.GetString("Language") != "English")
        {
            // The tutorial is instantiated unless the Language pref is English or
            // parent_isshow_tutorial is 1.
            if (PlayerPrefs.GetInt("parent_isshow_tutorial") != 1)
            {
                if (tutorialDemo != null)
                {
                    Instantiate(tutorialDemo);
                }
            }
        }
	}

    void Start()
    {
        StartCoroutine("InstanceObjects");
    }
    public void OnLevelGo(int mapIndex, int levelIndex)
    {
        // The indices go into static fields so they survive the scene load.
        GameInnerController.currentIndexOfMap = mapIndex;
        GameInnerController.currentIndexOfLevel = levelIndex;
        Instantiate(loading);
        // The scene name joins both indices; for example, map 1 and level 3 load Game13.
        Application.LoadLevel("Game" + mapIndex.ToString() +  levelIndex.ToString());
    }

    IEnumerator InstanceObjects()
    {
        yield return new WaitForSeconds(0.5f);
        Instantiate(Resources.Load(PATH_TGM), new Vector3(9999, 9999, 0), Quaternion.identity);
        yield return null;
        Instantiate(Resources.Load(PATH_MAIN_HOMEPAGE), new Vector3(2000, 0, 0), Quaternion.identity);
    }
}
