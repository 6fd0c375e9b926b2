/*
 * Fills one tower's card in Start. Attack, speed and range each light that many of five bar
 * sprites, and the mode sprite, picture, name and skill text are chosen from towerName.
 */
using UnityEngine;

public class GameNewTower : MonoBehaviour {
    public string towerName;
    public int attack;
    public int speed;
    public int range;
    public UISprite[] trAttack;
    public UISprite[] trSpeed;
    public UISprite[] trRange;
    public UISprite spriteMode;
    public UITexture texturePic;
    public UILabel labelName;
    public UILabel labelSkill;

	// Use this for initialization
	void Start () {

        // The loop always reads five entries, so each bar array needs at least five sprites; a
        // value of 3 enables indices 0 to 2 and disables 3 and 4.
        for (int index = 0; index < 5; index++)
        {
            if (index < attack)
            {
                trAttack[index].enabled = true;
            }
            else
            {
                trAttack[index].enabled = false;
            }

            if (index < speed)
            {
                trSpeed[index].enabled = true;
            }
            else
            {
                trSpeed[index].enabled = false;
            }
            if (index < range)
            {
                trRange[index].enabled = true;
            }
            else
            {
                trRange[index].enabled = false;
            }
        }
        for (int index = 0; index < speed; index++)
        {
            trSpeed[index].enabled = true;
        }
        for (int index = 0; index < range; index++)
        {
            trRange[index].enabled = true;
        }

        #region set mode
        // With English selected the mode sprite is hidden, though its sprite name is still set
        // below.
        if (PlayerPrefs.GetString("Language") == "English")
        {
            spriteMode.enabled = false;
        }

        if (towerName == "MM" || towerName == "SS")
        {
            spriteMode.spriteName = "fangsong";
        }
        else
        {
            spriteMode.spriteName = "zhuanzhu";
        }

        #endregion

        texturePic.mainTexture = (Texture2D)Resources.Load("Textures/Bmg_Hb_" + towerName);
        // Localization keys are built from towerName, such as mtdTowerNameMM and mtdTowerInfoMM.
        labelName.text = Localization.instance.Get("mtdTowerName" + towerName);
        labelSkill.text = Localization.instance.Get("mtdTowerInfo" + towerName);
	}
}
