/*
 * Map and level selection screen. Awake publishes the singleton and starts InstanceObjects, which
 * a frame later clones mapTemplate into mapGrid for each entry of MapManager.instance.maps and
 * then deactivates the whole screen until the homepage reactivates it. Picking an unlocked map
 * calls OnButtonMap, which shows that map's background, hides the map list and starts
 * InstanceLevels to fill levelGrid from that map's levels. OnButtonBack undoes one step: from the
 * level page it destroys the level items and restores the map list, and from the map page it hides
 * the screen and re-enables the homepage and background cameras.
 */
using UnityEngine;
using System.Collections;

public class GameMainSelectMap : MonoBehaviour {
    public enum Page
    { 
        Map = 0,
        Level = 1
    }
    
    public static GameMainSelectMap instance;
    public Camera thisCamera;
    public UIDraggablePanel mapDragPanel;
    public UIGrid mapGrid;
    public GameObject mapTemplate;
    public UITexture mapBg;
    public GameObject uiBg;
    public UIGrid levelGrid;
    public GameObject levelTemplate;
    /// <summary>
    /// Index into MapManager.instance.maps of the last map opened; level items read it back through
    /// GetSelectMap.
    /// </summary>
    int curSelectMap;
    /// <summary>
    /// Starts as Map, the enum's zero value, until OnButtonMap switches it to Level.
    /// </summary>
    Page curPage;

	// Use this for initialization
	void Awake ()
    {
	    instance = this;
        thisCamera.gameObject.active = false;
        StartCoroutine(InstanceObjects());
	}
    void Start()
    {
        // Hides the templates themselves so they do not appear among the grid items.
        mapTemplate.SetActiveRecursively(false);
        levelTemplate.SetActiveRecursively(false);
    }

    void OnButtonBack()
    {
        if (curPage == Page.Level)
        {
            //destroy object
            GameMainSelectLevelItem[] objs = levelGrid.transform.GetComponentsInChildren<GameMainSelectLevelItem>();
            // Clears the level grid so the next map opened starts from an empty grid.
            for (int i = 0; i < objs.Length; i++)
            {
                Destroy(objs[i].gameObject);
            }
            mapDragPanel.gameObject.SetActiveRecursively(true);
            mapBg.gameObject.SetActive(false);
            uiBg.SetActive(true);
        }
        else 
        {
            gameObject.SetActiveRecursively(false);
            Camera homepageCamera = GameObject.Find("UIMain_HomePage(Clone)/Camera_homepage").GetComponent<Camera>();
            if (homepageCamera != null)
            {
                homepageCamera.enabled = true;
            }
            Camera backgroundCamera = GameObject.Find("UI Root (2D) Background/Camera").GetComponent<Camera>();
            if (backgroundCamera != null)
            {
                backgroundCamera.enabled = true;
            }
        }
        // Both branches end on the map page, so the next back press from here hides the screen.
        curPage = Page.Map;
    }

    public void OnButtonMap(int index)
    {
         // For example, index 2 loads Textures/mapBg2.
         Texture2D mapBgTex = Resources.Load("Textures/mapBg" + index, typeof(Texture2D)) as Texture2D;
         mapBg.mainTexture = mapBgTex;
         mapBg.gameObject.SetActive(true);
         uiBg.SetActive(false);
         curPage = Page.Level;
         this.curSelectMap = index;
         mapDragPanel.gameObject.SetActiveRecursively(false);
         StartCoroutine("InstanceLevels");
    }

    IEnumerator InstanceLevels()
    {
        yield return null;
        GameObject one = null;
        if (MapManager.instance.maps != null)
        {
            // Each level of the selected map becomes one item named by its zero-based index; the
            // loop stops if this screen is inactive.
            for (int index = 0; index < MapManager.instance.maps[curSelectMap].levels.Length; index++)
            {
                if (!gameObject.active)
                {
                    break;
                }
                one = Instantiate(levelTemplate) as GameObject;
                GameMainSelectLevelItem item = one.GetComponent<GameMainSelectLevelItem>();
                item.SetState(index, MapManager.instance.maps[curSelectMap].levels[index].isLocked, MapManager.instance.maps[curSelectMap].levels[index].numGold, MapManager.instance.maps[curSelectMap].levels[index].numSilver, MapManager.instance.maps[curSelectMap].levels[index].numCopper);
                one.transform.parent = levelGrid.transform;
                one.transform.localScale = new Vector3(1, 1, 1);
                one.name = index.ToString();
            }
            // Reposition lays out the newly added children in the grid.
            levelGrid.Reposition();
        }
    }

    IEnumerator InstanceObjects()
    {
        yield return null;
        GameObject one = null;
        if (MapManager.instance.maps != null)
        {
            for (int index = 0; index < MapManager.instance.maps.Count; index++)
            {
                one = Instantiate(mapTemplate) as GameObject;
                UITexture texIcon = one.transform.FindChild("Texture").GetComponent<UITexture>();
                //通过Load本地文件加载贴图
                Texture2D icon = MapManager.instance.maps[index].isLocked ? (Resources.Load(MapManager.instance.maps[index].pathOfIconLock) as Texture2D) : (Resources.Load(MapManager.instance.maps[index].pathOfIconUnlock) as Texture2D);
                if (icon != null)
                {
                    //通过load贴图
                    texIcon.mainTexture = icon;
                }
                UISprite title = one.transform.FindChild("Title").GetComponent<UISprite>();
                UILabel mapName = one.transform.FindChild("Label").GetComponent<UILabel>();
                // When the Language pref is English, the title sprite is hidden by zeroing its
                // alpha and only the label text is shown.
                if (PlayerPrefs.GetString("Language") == "English")
                {
                    title.alpha = 0;
                }
                else
                {
                    title.spriteName = "Title_" + MapManager.instance.maps[index].nameOfMap;
                }
                mapName.text = MapManager.instance.maps[index].nameOfMap;
                GameMainSelectMapItem item = one.GetComponent<GameMainSelectMapItem>();
                item.SetMapState(index, MapManager.instance.maps[index].isLocked);
                one.transform.parent = mapGrid.transform;
                one.transform.localScale = mapTemplate.transform.localScale;
                one.name = index.ToString();
                
                texIcon.MakePixelPerfect();
                icon = null;
            }
            mapGrid.Reposition();
            mapDragPanel.repositionClipping = true;
        }
        // Frees assets that are no longer referenced after the icons are assigned, then hides the
        // screen until OnGameSelect on the homepage activates it.
        Resources.UnloadUnusedAssets();
        gameObject.SetActiveRecursively(false); 
    }

    public int GetSelectMap()
    {
        return this.curSelectMap;
    }
}
