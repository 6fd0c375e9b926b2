/*
 * Runs a guide for fixing how a headset is worn. Each frame it checks a worn-incorrect indicator
 * on the ThinkGear UI: while that indicator is active and the guide panel is closed, the hint
 * object shouzhi is shown; once it clears, both the hint and the panel are hidden. The guide has
 * five pages in panels. Next and Back step count through 0 to 4 with wraparound, showing the new
 * page and hiding only the page just left, so exactly one page must already be active, as
 * IsShowej_ys arranges.
 */
using UnityEngine;

public class WearManager : MonoBehaviour
{
    public GameObject shouzhi;
    public GameObject heimu;
    public GameObject parents;
    /// <summary>
    /// Index of the visible guide page, 0 to 4, kept in step with panels by Next, Back and
    /// IsShowej_ys.
    /// </summary>
    public int count;
    public GameObject panel;
    /// <summary>
    /// Needs at least five entries, because Next and Back index 0 through 4 directly.
    /// </summary>
    public GameObject[] panels;
    public GameObject signal;

    // Use this for initialization
    void Start()
    {
        // parents is kept across scene loads, and its name later chooses where signal is placed.
        DontDestroyOnLoad(parents);
        shouzhi.SetActive(false);
        panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
     
            // Checked every frame, so the hint reappears as soon as the panel is closed while the
            // indicator is still active.
            if (ThinkGearManager.instance.thinkGearUI.tsOfWornIncorrect.active)
            {  
                if (!panel.active)
                {
                    shouzhi.active = true;
                }
            }
            else
            {
                // Clearing the indicator also closes the guide, whichever page it was on.
                shouzhi.active = false;
                panel.SetActive(false);
            }
    }

    /// <summary>
    /// Opens the guide on page 0 alone, whichever page it was closed on.
    /// </summary>
    void IsShowej_ys()
    {
        shouzhi.SetActive(false);
        panel.SetActive(true);
        count = 0;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == 0);
        }
    }

    public void Next()
    {
        count = count + 1;
        // Wraps from the last page to the first. For example, count 4 becomes 5 and then 0, which
        // shows panels[0] and hides panels[4].
        if (count > 4)
        {
            count = 0;
        }
        switch(count)
        {
            case 0:
                panels[0].SetActive(true);
                panels[4].SetActive(false);
                break;
            case 1:
                panels[1].SetActive(true);
                panels[0].SetActive(false);
                break;
            case 2:
                panels[2].SetActive(true);
                panels[1].SetActive(false);
                break;
            case 3:
                panels[3].SetActive(true);
                panels[2].SetActive(false);
                break;
            case 4:
                // The name must match exactly; any other name uses the second pair of positions.
                // Any stored Language other than "English", or none at all, takes the non-English
                // position.
                if (parents.name == "Horizontal version")
                {

                    if (PlayerPrefs.GetString("Language") == "English")
                    {
                        signal.transform.localPosition = new Vector3(162.54f, 198.2f);
                    }
                    else
                    {
                        signal.transform.localPosition = new Vector3(280.6f, 204.7f);
                    }
                }
                else
                {
                    if (PlayerPrefs.GetString("Language") == "English")
                    {
                        {
                            signal.transform.localPosition = new Vector3(120.47f, 200.68f);
                        }

                    }
                    else
                    {
                        {
                            signal.transform.localPosition = new Vector3(-33.5f, 184.1f);
                        }

                    }
                }

                panels[4].SetActive(true);
                panels[3].SetActive(false);
                break;
        }
    }

    public void Back()
    {
        // Logs count before it is stepped down.
        print(count);
        count = count - 1;
        // Wraps from the first page to the last. For example, 0 becomes -1 and then 4, which shows
        // panels[4] and hides panels[0].
        if (count < 0)
        {
            count = 4;
        }
        switch (count)
        {
            case 0:
                panels[0].SetActive(true);
                panels[1].SetActive(false);
                break;
            case 1:
                panels[1].SetActive(true);
                panels[2].SetActive(false);
                break;
            case 2:
                panels[2].SetActive(true);
                panels[3].SetActive(false);
                break;
            case 3:
                panels[3].SetActive(true);
                panels[4].SetActive(false);
                break;
            case 4:
                 // Uses the same positions as Next, so page 4 looks the same whichever direction
                 // reached it.
                 if (parents.name == "Horizontal version")
                  {

                      if (PlayerPrefs.GetString("Language") == "English")
                      {
                          signal.transform.localPosition = new Vector3(162.54f, 198.2f);
                      }
                      else
                      {
                          signal.transform.localPosition = new Vector3(280.6f, 204.7f);
                      }
                  }
                  else
                  {
                      if (PlayerPrefs.GetString("Language") == "English")
                      {
                          {
                              signal.transform.localPosition = new Vector3(120.47f, 200.68f);
                          }

                      }
                      else
                      {
                          {
                              signal.transform.localPosition = new Vector3(-33.5f,184.1f);
                          }

                      }
                  }

                 panels[4].SetActive(true);
                panels[0].SetActive(false);
                break;
        }
    }

    public void KeFu()
    {
        Application.OpenURL("http://www.support-desk.example/service/service_faq.aspx");
        // After the panel closes, the next Update shows shouzhi again if the indicator is still
        // active.
        panel.SetActive(false);
    }

    void Close()
    {
        // Only the panel is hidden here, so Update may show the hint again.
        panel.SetActive(false);
    }
}
