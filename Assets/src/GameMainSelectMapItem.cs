/*
 * Map button that remembers its map index and lock state, as set by GameMainSelectMap.
 */
using UnityEngine;

public class GameMainSelectMapItem : MonoBehaviour {
    bool isLocked;
    int indexOfMap;

	// Use this for initialization
	void Start () {
	}

    //进入地图选择关卡页面场景
    void MapItemClick()
    {
        // Clicks on locked maps are ignored.
        if (!isLocked)
        {
            GameMainSelectMap.instance.OnButtonMap(indexOfMap);
        }
    }

    public void SetMapState(int index, bool islock)
    {
        indexOfMap = index;
        isLocked = islock;
    }
}
