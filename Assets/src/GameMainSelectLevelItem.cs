/*
 * One button in the level grid. GameMainSelectMap calls SetState while building the grid; it
 * stores the level index, writes the one-based number to both labels, picks the locked or unlocked
 * background and shows as many gold, silver and copper stars as the counts given. OnLevelGo passes
 * the selected map and this level to GameMainSenceUI, which loads the level scene.
 */
using UnityEngine;

public class GameMainSelectLevelItem : MonoBehaviour {
    public UISprite bmg;
    public UILabel labelName;
    public UILabel labelNameShade;
    public UISprite[] starGolds;
    public UISprite[] starSilvers;
    public UISprite[] starCoppers;
    bool isLocked;
    int curSelectLevel;

    void OnLevelGo()
    {
        GameMainSenceUI.instance.OnLevelGo(GameMainSelectMap.instance.GetSelectMap(), curSelectLevel);
    }

    public void SetState(int levelNum, bool isLock, int goldNum, int silverNum, int copNum)
    {
        curSelectLevel = levelNum;
        // levelNum is zero-based, so level 0 is labelled "1".
        labelName.text = (levelNum + 1).ToString();
        labelNameShade.text = (levelNum + 1).ToString();
        isLocked = isLock;
        bmg.spriteName = isLocked ? "Bmg_Lock" : "Bmg_Unlock";
        bmg.MakePixelPerfect();
        bmg.transform.localPosition = Vector3.zero;
        // Disabling the collider keeps a locked item from receiving clicks, so OnLevelGo is only
        // reached for unlocked levels.
        collider.enabled = !isLocked;

        if (!isLock)
        {
            // An item that was locked before shows its number again.
            labelName.enabled = true;
            labelNameShade.enabled = true;
            // Enables the first goldNum sprites and hides the rest; with three sprites and goldNum
            // 2, indices 0 and 1 show and index 2 is hidden. A count above the array length shows
            // them all.
            for (int index = 0; index < starGolds.Length; index++)
            {
                if (index < goldNum)
                {
                    starGolds[index].enabled = true;
                }
                else
                {
                    starGolds[index].enabled = false;
                }
            }
            for (int index = 0; index < starSilvers.Length; index++)
            {
                if (index < silverNum)
                {
                    starSilvers[index].enabled = true;
                }
                else
                {
                    starSilvers[index].enabled = false;
                }
            }
            for (int index = 0; index < starCoppers.Length; index++)
            {
                if (index < copNum)
                {
                    starCoppers[index].enabled = true;
                }
                else
                {
                    starCoppers[index].enabled = false;
                }
            }
        }
        else
        {
            labelName.enabled = false;
            labelNameShade.enabled = false;
            for (int index = 0; index < starGolds.Length; index++)
            {
                starGolds[index].enabled = false;
            }
            for (int index = 0; index < starSilvers.Length; index++)
            {
                starSilvers[index].enabled = false;
            }
            for (int index = 0; index < starCoppers.Length; index++)
            {
                starCoppers[index].enabled = false;
            }
        }
    }
}
