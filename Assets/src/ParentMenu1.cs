/*
 * Draws the current user's stored daily scores as a line chart with one clickable point per day,
 * and can switch to a hexagon of six summary sliders. OnStartMenu1 loads the player file into
 * per-day arrays, removes old line objects, collects each point button's child objects, draws the
 * segments and places the points, then sets the up/down trend display. attStatus chooses whether
 * the attention or the meditation series is drawn, and with which sprites and colour. A point
 * click arrives as a broadcast index, and OnPointSmall highlights that point and resets the rest.
 */
using UnityEngine;
using System.Collections.Generic;  //----List<>

using System.Xml;  //-----put XmlDocument, XmlElement ...

/// <summary>
/// 玩家在点击设置界面的数据查看按钮时进入的界面，显示的是玩家的游戏数据图表及详细数据。
/// </summary>
public class ParentMenu1 : MonoBehaviour
{
    /// <summary>
    /// Local units per score point between the 0 and 100 guide lines; set in OnStartDrawLine.
    /// </summary>
    private float lineValue;

    public Transform Line0;
    public Transform Line100;
    /// <summary>
    /// One clickable marker per day; it needs at least as many entries as stored days and at most
    /// ten, the size of the child-object arrays made in Awake.
    /// </summary>
    public UIButton[] btPoint;
    /// <summary>
    /// Positions of the chart points, rebuilt on each draw.
    /// </summary>
    private Vector3[] V_point;
    public int lineWidth;

    public Transform planeLines;
    /// <summary>
    /// Filled by DeleteDrawLine with planeLines and all its descendants, so index 0 is planeLines
    /// itself.
    /// </summary>
    public Transform[] deleteLines;

    //--点背景用图片的名字
    private string bgPoint;
    private string bgCircle;
    private string bgCircleActive;

    private Color drawColor;
    public UISprite[] bgTrend;
    public UILabel[] lbTrend;

    private string[] yearData;
    private string[] monthData;
    private string[] dayData;

    private float[] attValue;
    private float[] medValue;
    /// <summary>
    /// Refers to attValue or medValue, whichever attStatus selects in GetParentTrend.
    /// </summary>
    private float[] drawValue;

    /// <summary>
    /// Number of stored days; it sets how many points, labels and segments are used.
    /// </summary>
    private int lengthPoint;

    public GameObject tipData;
    public GameObject bgBlack;
    public GameObject panelChangeAtt;
    public GameObject panelDraw;
    public GameObject panelHexagon;

    public UISlider point1;
    public UISlider point2;
    public UISlider point3;
    public UISlider point4;
    public UISlider point5;
    public UISlider point6;

    public UILabel lb1;
    public UILabel lb2;
    public UILabel lb3;
    public UILabel lb4;
    public UILabel lb5;
    public UILabel lb6;

    /// <summary>
    /// Child objects of each btPoint entry, stored by the same index in OnDisapperPoint: score
    /// label, date label, highlight bubble and dot.
    /// </summary>
    public GameObject[] gameLb;
    public GameObject[] gameDate;
    public GameObject[] gameCircle;
    public GameObject[] gamePoint;

    /// <param name="X_start">X-position for future left to move...</param>
    public float X_start = -0.87f;
    /// <param name="X_length">X-distance for futuer X-displacement...</param>
    public float X_length = 0.2f;

    //--判断用户正在查看的选项是专注力还是放松度
    #region 标记变量：注意力正在查看的数据状态，true为专注力；false为放松度
    private bool attStatus = true; 
    #endregion

    void Awake()
    {
        // Ten slots each; OnDisapperPoint writes one per button, so more than ten buttons would
        // not fit.
        gameLb = new GameObject[10];
        gameDate = new GameObject[10];
        gameCircle = new GameObject[10];
        gamePoint = new GameObject[10];
    }

    void OnEnable()
    {
        // Point clicks arrive from ParentMenu1_PointDown through this message; removing the
        // listener on disable keeps a hidden menu from reacting.
        Messenger.AddListener<int>("OnPointSmall", OnPointSmall);   
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int>("OnPointSmall", OnPointSmall);
    }

    public void OnStartMenu1()
    {
        ParentConfig config = new ParentConfig();
        string tempPlayer = "ParentData" + config.GetXMLTxt("currentUser", "");  //--玩家文件的名称
        // With no usable data the no-data tip is shown, the chart is hidden and nothing is drawn.
        if (!GetParentTrend(tempPlayer))
        {
            tipData.SetActiveRecursively(true);
            panelDraw.SetActive(false);
            bgBlack.transform.localPosition = new Vector3(0, 0, -2.5f);
            return;
        }

        // The order matters: old segments go first, OnDisapperPoint fills the child-object arrays
        // that OnStartDrawLine writes labels into, and the loop below then shows only the buttons
        // for stored days in their plain, unhighlighted state.
        DeleteDrawLine();

        OnDisapperPoint();

        OnStartDrawLine();

        for (int i = 0; i < lengthPoint; i++)
        {
            btPoint[i].gameObject.SetActive(true);
            gameLb[i].SetActive(false);
            gameCircle[i].SetActive(false);
            gamePoint[i].GetComponent<UISprite>().spriteName = bgPoint;
            gamePoint[i].GetComponent<UISprite>().transform.localScale = new Vector3(14, 14, 1);
        }
    }

    void OnMenu1_Att()
    {
        attStatus = true;
        OnStartMenu1();
    }

    void OnMenu1_Med()
    {
        attStatus = false;
        OnStartMenu1();
    }

    void OnChangeHexagon()
    {
        // Acts as a toggle: from the hexagon it returns to the chart panels; otherwise it loads
        // the summary values and shows the hexagon only if they load.
        if (panelHexagon.active)
        {
            panelChangeAtt.SetActive(true);
            panelDraw.SetActive(true);
            panelHexagon.SetActive(false);
            if (tipData.active)
                tipData.SetActiveRecursively(false);
        }
        else
        {
            ParentConfig config = new ParentConfig();
            string tempPlayer = "ParentData" + config.GetXMLTxt("currentUser", "");  //--玩家文件的名称

            if (!GetHexagon(tempPlayer))
            {
                tipData.SetActiveRecursively(true);
                bgBlack.transform.localPosition = new Vector3(0, 0, -2.5f);
                return;
            }
            
            panelChangeAtt.SetActive(false);
            panelDraw.SetActive(false);
            panelHexagon.SetActiveRecursively(true);
        }
    }

    bool GetParentTrend(string name)
    {
        //------先读取本次玩家的游戏专注度数据xml，并反序列化获得数据；
        ParentXMLControl.PlayerData playerData = new ParentXMLControl.PlayerData();

        if (!playerData.LoadPlayer(name))
        {
            return false;
        }

        ParentXMLControl.PlayerData.PlayerDataXML_Parent xml = playerData.GetData();

        if (xml == null)
        {
            return false;
        }
        if (xml.date == null)   //--空数据，数据异常
        {
            return false;
        }

        // Zero stored days counts as no data, so the drawing code can rely on at least one point.
        lengthPoint = xml.date.Length;
        if (lengthPoint == 0)
        {
            return false;
        }

        yearData = new string[lengthPoint];
        monthData = new string[lengthPoint];
        dayData = new string[lengthPoint];
        attValue = new float[lengthPoint];
        medValue = new float[lengthPoint];
        float[] tempAttValue = new float[lengthPoint];
        float[] tempMedValue = new float[lengthPoint];

        for (int i = 0; i < lengthPoint; i++)
        {
            yearData[i] = xml.date[i].year;
            monthData[i] = xml.date[i].month;
            dayData[i] = xml.date[i].day;

            tempAttValue[i] = xml.date[i].attValue;
            tempMedValue[i] = xml.date[i].medValue;
            // The raw values stay in the temporary arrays; the chart uses the adjusted ones.
            ChangeValueAtt(tempAttValue[i], i);
            ChangeValueMed(tempMedValue[i], i);
        }
        // The sprites and line colour picked here are reused by OnStartDrawLine and OnPointSmall.
        if (attStatus)  //-----------------当该标记为true时，是专注力，否则为放松度
        {
            bgPoint = "yuandian1";
            bgCircle = "duihuakuang1";
            bgCircleActive = "dayuandian1";
            drawColor = new Color(0.94509804f, 0.5686275f, 0.28627452f);
            bgTrend[0].spriteName = "zhuanzhu";
            bgTrend[1].spriteName = "zhuanzhutubiao";
            drawValue = attValue;
        }
        else
        {
            bgPoint = "yuandian2";
            bgCircle = "duihuakuang2";
            bgCircleActive = "dayuandian2";
            drawColor = new Color(0.41960785f, 0.8352941f, 0.88235295f);
            bgTrend[0].spriteName = "fangsong";
            bgTrend[1].spriteName = "fangsongtubiao";
            drawValue = medValue;
        }

        return true;
    }

    //--绘制折线
    void OnStartDrawLine()
    {
        //--根据设置的刻度重新计算刻度间的距离
        lineValue = (Line100.transform.localPosition.y - Line0.transform.localPosition.y) / 100;
        // Example: Line0 at y -100 and Line100 at y 100 give 2 units per point, so a score of 50
        // lands at y 0.
        float beginValueY = Line0.transform.localPosition.y;

        //--设置点坐标数据
        V_point = new Vector3[lengthPoint];
        for (int i = 0; i < lengthPoint; i++)
        {
            // Points are spaced evenly along x from X_start; with the default values the point at
            // i = 3 sits at -0.27.
            V_point[i] = new Vector3(X_start + i * X_length, drawValue[i] * lineValue + beginValueY, 0);
        }

        // n points give n - 1 segments, each its own VectorLine parented to planeLines so the next
        // DeleteDrawLine can remove it; the last point is placed after the loop, and a single day
        // draws no line.
        for (int i = 0; i < lengthPoint - 1; i++)  //--因为在循环中要用到i+1，所以i < length - 1
        {
            Vector3[] v_points = new Vector3[2] { V_point[i], V_point[i + 1] };

            VectorLine currentLine = new VectorLine("zAttLine", v_points, null, lineWidth, LineType.Continuous);
            Vector.SetColor(currentLine, drawColor);
            Vector.DrawLine3D(currentLine);
            currentLine.vectorObject.transform.parent = planeLines;
            currentLine.vectorObject.transform.localScale = new Vector3(1, 1, 1);

            //-----------以下是点——设置点的位置使之与折线相对应 
            btPoint[i].transform.localPosition = V_point[i];
            // Subtracting the button's own y cancels its height, so the date labels line up on one
            // row whatever the scores.
            gameDate[i].transform.localPosition = new Vector3(0f, -242f - btPoint[i].transform.localPosition.y, -1f);
            gameDate[i].GetComponent<UILabel>().text = yearData[i] + "\n" + monthData[i] + "/" + dayData[i];
            // The score label shows the value rounded down; OnMenu1_Trend later compares these
            // label texts.
            gameLb[i].GetComponent<UILabel>().text = Mathf.FloorToInt(drawValue[i]).ToString();
        }

        btPoint[lengthPoint - 1].transform.localPosition = V_point[lengthPoint - 1];
        gameDate[lengthPoint - 1].transform.localPosition = new Vector3(0f, -242f - btPoint[lengthPoint - 1].transform.localPosition.y, -1f);
        gameDate[lengthPoint - 1].GetComponent<UILabel>().text = yearData[lengthPoint - 1] + "\n" + monthData[lengthPoint - 1] + "/" + dayData[lengthPoint - 1];
        gameLb[lengthPoint - 1].GetComponent<UILabel>().text = Mathf.FloorToInt(drawValue[lengthPoint - 1]).ToString();

        OnMenu1_Trend();
    }

    /// <summary>
    /// Highlights the clicked day: its score label, bubble and large dot appear in the series'
    /// sprites and colour, while every other point returns to the small plain dot. An index outside
    /// 0 to lengthPoint - 1 leaves all points plain.
    /// </summary>
    void OnPointSmall(int index)
    {
        int i = 0;
        if (btPoint != null)
        {
            for (i = 0; i < lengthPoint; i++)
            {
                if (i == index)
                {
                    gameLb[i].SetActive(true);
                    gameLb[i].GetComponent<UILabel>().color = drawColor;
                    gameCircle[i].SetActive(true);
                    gameCircle[i].GetComponent<UISprite>().spriteName = bgCircle;
                    gameCircle[i].GetComponent<UISprite>().transform.localScale = new Vector3(66, 73, 1);
                    gamePoint[i].GetComponent<UISprite>().spriteName = bgCircleActive;
                }
                else
                {
                    gameLb[i].SetActive(false);
                    gameCircle[i].SetActive(false);
                    gamePoint[i].GetComponent<UISprite>().spriteName = bgPoint;
                    gamePoint[i].GetComponent<UISprite>().transform.localScale = new Vector3(14, 14, 1);
                }
            }
        }
    }


    /// <summary>
    /// Sets the trend icon and texts from the last two days.
    /// </summary>
    void OnMenu1_Trend()
    {
        string value01 = "0";
        string value02 = "0";

        // With only one day there is nothing to compare, so the "down" sprites and texts are
        // shown, under the title of the mode being viewed.
        if (lengthPoint == 1)
        {
            if (attStatus)
            {
                //--显示趋势
                bgTrend[2].spriteName = "down1";
            }
            else
            {
                //--显示趋势
                bgTrend[2].spriteName = "down2";
            }

            lbTrend[0].text = Localization.instance.Get(attStatus ? "parentTrendAtt" : "parentTrendMed");
            lbTrend[1].text = Localization.instance.Get("parentTrendLabel03");
            lbTrend[2].text = Localization.instance.Get("parentTrendLabel05");
        }
        else
        {
            // These are the floored values from the last two score labels, so 57.9 and 57.2 both
            // read 57; equal values fall to the down branch.
            value01 = btPoint[lengthPoint - 2].transform.FindChild("Label").GetComponent<UILabel>().text;
            value02 = btPoint[lengthPoint - 1].transform.FindChild("Label").GetComponent<UILabel>().text;

            if (float.Parse(value02) > float.Parse(value01))
            {
                if (attStatus)
                {
                    //--显示趋势
                    bgTrend[2].spriteName = "up1";
                    lbTrend[0].text = Localization.instance.Get("parentTrendAtt");
                }
                else
                {
                    //--显示趋势
                    bgTrend[2].spriteName = "up2";
                    lbTrend[0].text = Localization.instance.Get("parentTrendMed");
                }

                lbTrend[1].text = Localization.instance.Get("parentTrendLabel02");
                lbTrend[2].text = Localization.instance.Get("parentTrendLabel04");
            }
            else
            {
                if (attStatus)
                {
                    //--显示趋势
                    bgTrend[2].spriteName = "down1";
                    lbTrend[0].text = Localization.instance.Get("parentTrendAtt");
                }
                else
                {
                    //--显示趋势
                    bgTrend[2].spriteName = "down2";
                    lbTrend[0].text = Localization.instance.Get("parentTrendMed");
                }

                lbTrend[1].text = Localization.instance.Get("parentTrendLabel03");
                lbTrend[2].text = Localization.instance.Get("parentTrendLabel05");
            }
        }
    }

    void OnDisapperPoint()
    {
        int i = 0;

        // Every button is also hidden here; OnStartMenu1 then shows only those with data.
        foreach (UIButton ob in btPoint)
        {
            gameLb[i] = ob.transform.FindChild("Label").gameObject;
            gameDate[i] = ob.transform.FindChild("LabelDate").gameObject;
            gameCircle[i] = ob.transform.FindChild("bgCircle").gameObject;
            gamePoint[i] = ob.transform.FindChild("bgPoint").gameObject;
            i++;

            ob.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Fills the six sliders and labels from the summary fields, each slider taking the value over
    /// 100, e.g. attMax 75 gives 0.75. It still needs at least one stored day, and it overwrites
    /// lengthPoint.
    /// </summary>
    private bool GetHexagon(string player)
    {
        ParentXMLControl.PlayerData playerData = new ParentXMLControl.PlayerData();

        if (!playerData.LoadPlayer(player))
        {
            return false;
        }

        ParentXMLControl.PlayerData.PlayerDataXML_Parent xml = playerData.GetData();

        if (xml == null)
        {
            return false;
        }

        if (xml.date == null)
        {
            return false;
        }

        lengthPoint = xml.date.Length;
        if (lengthPoint == 0)
        {
            return false;
        }
        point6.sliderValue = xml.attMax / 100f;
        point3.sliderValue = xml.medMax / 100f;
        point1.sliderValue = xml.attEff / 100f;
        point4.sliderValue = xml.medEff / 100f;
        point2.sliderValue = xml.attSpeed / 100f;
        point5.sliderValue = xml.medSpeed / 100f;
        lb6.text = xml.attMax.ToString();
        lb3.text = xml.medMax.ToString();
        lb1.text = xml.attEff.ToString();
        lb4.text = xml.medEff.ToString();
        lb2.text = xml.attSpeed.ToString();
        lb5.text = xml.medSpeed.ToString();

        return true;
    }


    private void DeleteDrawLine()
    {
        if (planeLines.childCount > 0)
        {
            // GetComponentsInChildren includes planeLines itself at index 0, so deletion starts at
            // 1; Destroy takes effect after the frame, so childCount stays the same during the
            // loop.
            deleteLines = planeLines.GetComponentsInChildren<Transform>();
            for (int i = 1; i < planeLines.childCount + 1; i++)
            {
                Destroy(deleteLines[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Rescales scores in four bands of 5: over 40 up to 45 times 0.9, up to 50 times 0.8, up to 55
    /// times 1.1, up to 60 times 1.2; other values stay as they are. Example: 42 gives 37.8, 48
    /// gives 38.4, 52 gives 57.2 and 58 gives 69.6, while 40 and 61 are unchanged.
    /// </summary>
    private void ChangeValueAtt(float value, int i)
    {
        if (value > 40.0f && value <= 45.0f)
        {
            attValue[i] = value * 9 / 10;
        }
        else if (value > 45.0f && value <= 50.0f)
        {
            attValue[i] = value * 8 / 10;
        }
        else if (value > 50.0f && value <= 55.0f)
        {
            attValue[i] = value * 11 / 10;
        }
        else if (value > 55.0f && value <= 60.0f)
        {
            attValue[i] = value * 12 / 10;
        }
        else
        {
            attValue[i] = value;
        }
    }

    /// <summary>
    /// Applies the same bands to the meditation series and writes medValue instead.
    /// </summary>
    private void ChangeValueMed(float value, int i)
    {
        if (value > 40.0f && value <= 45.0f)
        {
            medValue[i] = value * 9 / 10;
        }
        else if (value > 45.0f && value <= 50.0f)
        {
            medValue[i] = value * 8 / 10;
        }
        else if (value > 50.0f && value <= 55.0f)
        {
            medValue[i] = value * 11 / 10;
        }
        else if (value > 55.0f && value <= 60.0f)
        {
            medValue[i] = value * 12 / 10;
        }
        else
        {
            medValue[i] = value;
        }
    }
}
