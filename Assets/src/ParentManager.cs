/*
 * Keeps a per-user record of daily attention and meditation scores in an XML player file, and runs
 * a play/rest timer from the parental settings. Start builds the config, makes sure the config and
 * player files exist, then starts the timer coroutine unless isSwitch is "false". WriteIntoXML
 * loads the current user's file, merges the new session into the day list and saves it.
 * SetTimeByDateTime turns the configured minutes into two deadlines kept in PlayerPrefs.
 * TimeMonitor polls those deadlines each frame, shows a tip during rest and starts the next cycle
 * when rest ends.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;  //----List<>用的
using System.Xml;  //-----put XmlDocument, XmlElement ...

/// <summary>
/// 家长防控模块的跳场景独立管理类
/// </summary>
public class ParentManager : MonoBehaviour
{
    /// <summary>
    /// Holds the day entries read from the current player's file during WriteIntoXML; it is rebuilt
    /// on every call and written back as the file's day array.
    /// </summary>
    [SerializeField]
    public List<ParentTrend> date;

    /// <summary>
    /// Instance of timeOutTip shown during the rest period; TimeMonitor creates it only when none
    /// exists and destroys it when rest ends.
    /// </summary>
    public GameObject passObject;
    public GameObject timeOutTip;
    public GameObject bgMubu;

    /// <summary>
    /// Created in Start, so WriteIntoXML and SetTimeByDateTime must not be called before Start has
    /// run.
    /// </summary>
    ParentConfig config;

    void Start()
    {        
        config = new ParentConfig();
        date = new List<ParentTrend>();

        CreateConfigFile();
        CreatePlayerFile();

        // Any value other than "false" starts the timer, including an empty one when the setting
        // was never written.
        if (config.GetXMLTxt("isSwitch", "") != "false")
        {
            StartTimeMonitor();
        }
    }

    /// <summary>
    /// 判断设备上是否已经存在该设备使用的配置文件，没有则自动创建
    /// </summary>
    private void CreateConfigFile()
    {
        config.CreateXML();       
    }

    /// <summary>
    /// 判断该账户的玩家文件是否已创建，若没有则自动创建
    /// </summary>
    private void CreatePlayerFile()
    {
        // The player file name is the fixed prefix plus the current user name from the config, so
        // each user gets a separate file; an empty user name gives the bare prefix.
        string player = "ParentData" + config.GetXMLTxt("currentUser", "");
        ParentXMLControl.PlayerData playerData = new ParentXMLControl.PlayerData();

        // A new file, with an empty day array, is made only when loading fails, so existing data
        // is not overwritten here.
        if (!playerData.LoadPlayer(player))
        {
            ParentXMLControl.PlayerData.PlayerDataXML_Parent xml = new ParentXMLControl.PlayerData.PlayerDataXML_Parent();
            xml.date = new ParentTrend[0] { };

            playerData.SetData(xml);
            playerData.CreatePlayer(player);//--将玩家数据写入新创建的playerXml文件中
        }
    }
    
    /// <summary>
    /// 将数据写入xml中
    /// </summary>
    /// <param name="attEff"></param>
    /// <param name="medEff"></param>
    /// <param name="attMax"></param>
    /// <param name="medMax"></param>
    /// <param name="attSpeed"></param>
    /// <param name="medSpeed"></param>
    public void WriteIntoXML(int attEff, int medEff, int attMax, int medMax, int attSpeed, int medSpeed)
    {
        // A profile chosen since Start may have no file yet: it is made first, so its scores are kept.
        CreatePlayerFile();
        string player = "ParentData" + config.GetXMLTxt("currentUser", "");
        ParentXMLControl.PlayerData playerData = new ParentXMLControl.PlayerData();
        // If the file still cannot be loaded, this session's scores are dropped rather than
        // written anywhere.
        if (!playerData.LoadPlayer(player))
        {
            return;
        }
        ParentXMLControl.PlayerData.PlayerDataXML_Parent xml = playerData.GetData();
        // The date field holds only this player's stored days: it is cleared first, so a second
        // call (or another profile's file) does not add the days again.
        date.Clear();
        if (xml.date != null)
        {
            for (int i = 0; i < xml.date.Length; i++)
            {
                date.Add(xml.date[i]);
            }

            if (date.Count != 0)
            {
                // The newest entry counts as today only when its year, month and day texts equal
                // the current date as plain number text; a stored month of "5" matches May, but
                // "05" would not.
                if (date[date.Count - 1].year == System.DateTime.Now.Year.ToString())
                {
                    if (date[date.Count - 1].month == System.DateTime.Now.Month.ToString())
                    {
                        if (date[date.Count - 1].day == System.DateTime.Now.Day.ToString())
                        {
                            Debug.Log("day: " +date[date.Count-1].day);
                            // On the same day the stored score becomes the mean of the old value
                            // and this session, e.g. old 60 and new 80 give 70, and no entry is
                            // added.
                            date[date.Count - 1].attValue = (date[date.Count - 1].attValue + attEff) / 2;
                            date[date.Count - 1].medValue = (date[date.Count - 1].medValue + medEff) / 2;

                            xml.attEff = attEff;
                            xml.medEff = medEff;
                            xml.attMax = attMax;
                            xml.medMax = medMax;
                            xml.attSpeed = attSpeed;
                            xml.medSpeed = medSpeed;

                            Debug.Log("day: " +date[date.Count - 1].medValue);
                            playerData.SavePlayer(player);
                            return;
                        }
                    }
                }

            }


            // With ten or more entries every entry moves down one place, the oldest is dropped and
            // the new day takes the last slot, so the count stays the same; ten days stay ten.
            // ParentMenu1 sizes its point arrays to ten.
            if (date.Count > 9)
            {
                //--if should delet the oldest data and add the new one 
                for (int i = 0; i < date.Count - 1; i++)
                {
                    date[i] = date[i + 1];
                }
                date[date.Count - 1] = new ParentTrend(attEff, medEff);

                // The list is copied into a fresh array because the XML data holds a fixed-length
                // array, not the list.
                xml.date = new ParentTrend[date.Count];
                for (int i = 0; i < date.Count; i++)
                {
                    xml.date[i] = date[i];
                }
            }
            else
            {
                //--direct add the new one
                date.Add(new ParentTrend(attEff, medEff));

                xml.date = new ParentTrend[date.Count];
                for (int i = 0; i < date.Count; i++)
                {
                    xml.date[i] = date[i];
                }
            }
        }
        else
        {
            //--direct add the new one
            date.Add(new ParentTrend(attEff, medEff));

            xml.date = new ParentTrend[date.Count];
            for (int i = 0; i < date.Count; i++)
            {
                xml.date[i] = date[i];
            }
        }

        // The six summary values are always replaced by this session's numbers, unlike the day
        // scores, which are averaged within a day.
        xml.attEff = attEff;
        xml.medEff = medEff;
        xml.attMax = attMax;
        xml.medMax = medMax;
        xml.attSpeed = attSpeed;
        xml.medSpeed = medSpeed;
       
        playerData.SavePlayer(player);
    }

    public void StopTimeMonitor()
    {
        // Stopping by name works because the coroutine is started by name; stopping one that is
        // not running does nothing.
        StopCoroutine("TimeMonitor");
    }

    public void StartTimeMonitor()
    {
        // Stopping first keeps a single monitor running and makes the new one re-read the
        // deadlines, which it reads only once at its start.
        StopCoroutine("TimeMonitor");
        StartCoroutine("TimeMonitor");
    }

    IEnumerator TimeMonitor()
    {
        // With no game deadline saved the coroutine ends at once; a cycle begins only after
        // SetTimeByDateTime has stored the deadlines.
        if (PlayerPrefs.GetString("parent_gameDate") != string.Empty)
        {
            DateTime dtGame = Convert.ToDateTime(PlayerPrefs.GetString("parent_gameDate"));
            DateTime dtRest = Convert.ToDateTime(PlayerPrefs.GetString("parent_restDate"));

            while (true)
            {
                if (PlayerPrefs.GetString("parent_restDate") != string.Empty)
                {
                    // Each span turns positive once the current time passes its deadline. Rest
                    // begins at the rest deadline and ends at the game deadline, which is the
                    // later of the two.
                    TimeSpan tsGame = DateTime.Now - dtGame;
                    TimeSpan tsRest = DateTime.Now - dtRest;

                    if (tsGame.TotalSeconds > 0)
                    {
                        print("now it is game time");
                        if (passObject != null)
                        {
                            Destroy(passObject);
                        }
                        // Leaving the loop when rest ends lets SetTimeByDateTime below start the
                        // next play/rest cycle.
                        break;
                    }
                    else if (tsRest.TotalSeconds > 0)
                    {
                        if (passObject == null)
                        {
                            passObject = Instantiate(timeOutTip) as GameObject;
                        }
                    }
                }

                // Checks once per frame.
                yield return null;
            }
            SetTimeByDateTime();
        }
    }

    public void SetTimeByDateTime()
    {
        print("always be here ===========================================");

        System.DateTime dtGame;
        System.DateTime dtRest;
        // Both settings are whole minutes stored as text.
        string sGame = config.GetXMLTxt("playTime", "");
        string sRest = config.GetXMLTxt("restTime", "");

        if (sGame == string.Empty || sRest == string.Empty)
        {
            return;
        }
        else
        {
            System.DateTime now = System.DateTime.Now;
            // Example: playTime 30 and restTime 10 at 12:00 give a rest deadline of 12:30 and a
            // game deadline of 12:40, so play lasts 30 minutes and the tip shows for the next 10.
            dtGame = now.AddMinutes(int.Parse(sGame) + int.Parse(sRest));
            dtRest = now.AddMinutes(int.Parse(sGame));

            // TimeMonitor parses this text format back with Convert.ToDateTime.
            PlayerPrefs.SetString("parent_gameDate", dtGame.ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerPrefs.SetString("parent_restDate", dtRest.ToString("yyyy-MM-dd HH:mm:ss"));

            // Restarting makes the monitor read the new deadlines.
            StartTimeMonitor();
        }
    }
}
