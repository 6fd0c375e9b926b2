/*
 * Loading screen that puts one random tip into lbTip when it starts, choosing the English or
 * Chinese list by the Language pref.
 */
using UnityEngine;

public class LevelLoading : MonoBehaviour
{
    public UILabel lbTip;

    void Start()
    {
        // The tip is picked once, when the screen starts.
        lbTip.text = GetTip();
    }

    string GetTip()
    {

        string[] textTip;
        // Any Language value other than English, including an unset pref, selects the Chinese
        // list.
        if (PlayerPrefs.GetString("Language") == "English")
        {
            textTip = new string[] {
            "Click the tower and upgrade button to upgrade the towers",
            "2 tower units are required for tower level 2",
            "If repeatedly fail, could be a change of tower with",
            "3 tower units are required for max level",
            "3 stars is the best proof of mind power!",
            "Red bar means charging this tower unit require high focus level",
            "Blue bar means charging this tower unit require high meditation level",
            "Do not forget to keep charging up your towers",
            "Make use of the first 15s to charge up the towers",
            "Are you familiar with all the tower features?",
            "Meditation tips: Imagine you are floating up slowly",
            "Plan ahead. Don’t panic.",
            "Focus tips: Stare at one object on screen.",
            "Focus tips: Maintain a proper comfortable posture.",
            "Focus tips: Keep telling yourself you can do this!",
            "Meditation tips: Close eyes, breath deeply."};
        }
        else
        {
            textTip = new string[] {
            "点击地图上的塔防，打开升级界面",
            "升级到二级塔需要2个基本塔元素",
            "如果多次失败，不妨换换塔防搭配",
            "升级到三级塔需要3个基本塔元素",
            "三颗星才是最好的实力证明",
            "红色能量条代表需要用专注力充能",
            "蓝色能量条代表需要用放松力充能",
            "别忘了点击右下角塔防图标进行充能",
            "开局15秒相当重要，抓紧充能建塔",
            "你了解各个塔防的特性吗？",
            "放松技巧：想象自己越来越轻,正慢慢飘起",
            "塔防布局、临危不乱，缺一不可",
            "专注技巧：凝视一个物体",
            "专注技巧：保持端正坐姿",
            "专注技巧：心中不断默念目标",
            "放松技巧：闭上眼睛深呼吸"};
        }

        // The integer overload of Random.Range excludes its upper bound, so with 16 tips in each
        // list the index runs from 0 to 15 and never goes past the array.
        int random = Random.Range(0, textTip.Length);
        return textTip[random];
    }
}
