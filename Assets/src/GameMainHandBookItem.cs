/*
 * Handbook entry: Show loads the texture "Textures/Bmg_Hb_" plus itemName into itemTexture and
 * passes this entry's stats and skill text to GameMainHandBook.instance.ShowDetailInfo. The static
 * curItemName, shared by all entries, records the last entry shown, so repeated clicks on that
 * entry do nothing. The entry marked isDefault shows itself in Start.
 */
using UnityEngine;

public class GameMainHandBookItem : MonoBehaviour
{
    /// <summary>
    /// Shared by every entry and empty at first, so any entry with a non-empty itemName passes the
    /// check in Show the first time.
    /// </summary>
    public static string curItemName = string.Empty;

    public UITexture itemTexture;
    public string itemName;
    public int attackValue;
    public int attackSpeed;
    public int attackRange;
    public string skillInfo;
    public bool isDefault;
	
    // Use this for initialization
	void Start ()
    {
        if (this.isDefault)
        {
            Show();
        }
	}

	// Update is called once per frame
	void Update () {

	}

    public void Show()
    {
        if (curItemName.Equals(this.itemName))
        {
            return;
        }
        Texture2D texture = Resources.Load("Textures/Bmg_Hb_" + itemName) as Texture2D;
        if (texture != null)
        {
            itemTexture.mainTexture = texture;
        }
        GameMainHandBook.instance.ShowDetailInfo(itemName, attackValue, attackSpeed, attackRange, skillInfo);
        curItemName = itemName;
    }

    string ShowChinese(string name)
    {

        if (name == "BJ")
        {
            return "巴军迷";
        }
        else if (name == "DD")
        {
            return "斗斗魂";
        }
        else if (name == "MM")
        {
            return "妙妙棠";
        }
        else if (name == "SDK")
        {
            return "闪电控";
        }
        else if (name == "SS")
        {
            return "神算星";
        }
        else
            return "闪电控";
    }
}
