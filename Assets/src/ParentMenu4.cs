/*
 * Shows where the current user's average falls in a five-band distribution downloaded from a
 * server. OnStartMenu4 clears old marker lines and starts DownTxt, which fetches the text with a
 * short timeout. GetDataNet then loads the user's averages, picks a band with GetPlayerArea, and
 * parses ten counts through rank, five for each mode. StartCountPercent turns the current mode's
 * counts into stacked area planes, draws a two-segment marker from the user's band, and writes a
 * percentile label. attStatus chooses the mode, and the mode-switch handlers reuse the downloaded
 * counts without fetching again.
 */
using UnityEngine;
using System.Collections;

public class ParentMenu4 : MonoBehaviour
{
    /// <summary>
    /// Integer averages over all saved records, set by GetParentTrend. GetPlayerArea reads one of
    /// them, chosen by attStatus.
    /// </summary>
    private int avgATT;
    private int avgMED;
    /// <summary>
    /// The five counts for the mode on screen, copied out of numGrade2 by StartCountPercent.
    /// </summary>
    public float[] numGrade;
    /// <summary>
    /// The ten parsed server counts: entries 0–4 serve attStatus true and entries 5–9 serve
    /// attStatus false.
    /// </summary>
    public float[] numGrade2;
    //饼状面积百分比数组
    private float[] areaPercent;
    //纵坐标总数计数
    private float numCount;
    //计算儿童所在分布区域标识
    private int dataArea;
    //通过计算，每个面积图区域纵坐标值数组
    private float[] YPlanes;
    //面积图中实线坐标（即y轴的中点坐标）
    private float[] YPlanesOfLine;
    //用来调整面积图的倍数（为了画线方便调整高度）
    public float multiple;
    /// <summary>
    /// Band of the user's average, 0 to 4, set by GetPlayerArea. It selects the band midline where
    /// the marker line starts.
    /// </summary>
    public int index;
    /// <summary>
    /// Five area planes, one per band. Each plane is scaled to the cumulative height up to and
    /// including its own band.
    /// </summary>
    public GameObject[] panelPlane;
    /// <summary>
    /// Parent of the drawn marker lines, so that DeleteDrawLine can find and destroy them by
    /// walking its children.
    /// </summary>
    public Transform parentLine;
    //获取初始点和满值点
    public Transform linePlane0;
    /// <summary>
    /// Together with linePlane0 it gives the chart's base y and full-height y. Its x is where the
    /// planes and the marker start.
    /// </summary>
    public Transform linePlane100;
    public Transform[] translines;
    public UISprite dian;
    /// <summary>
    /// Ten textures: 0–4 for attStatus true and 5–9 otherwise, split the same way as numGrade2.
    /// </summary>
    public Texture2D[] texturePlane;
    public GameObject pyramidPlane;
    /// <summary>
    /// GetDataNet shows tipAge, tipNet and tipData one at a time. While any of them is active, the
    /// mode switches do nothing.
    /// </summary>
    public GameObject tipAge;
    public GameObject tipNet;
    public GameObject tipData;
    public GameObject bgMubu;
    public GameObject tipDataLoading;
    public UILabel lbTitle;
    public UILabel lbPercent;
    
    /// <summary>
    /// Turns the downloaded text into counts. A null result leads to the network tip, and a first
    /// entry of ageError leads to the age tip.
    /// </summary>
    public SetRank rank;

    /// <summary>
    /// The request and its text are kept between the polling loop and GetDataNet. txtNet stays
    /// empty after a timeout or an error.
    /// </summary>
    WWW www;
    string txtNet;

    //是否是专注，默认为是
    private bool attStatus = true;

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Coroutine: hides every tip and the chart, shows the loading tip, then polls the request
    /// every half second.
    /// </summary>
    IEnumerator DownTxt()
    {
        tipDataLoading.SetActive(true);
        tipData.SetActiveRecursively(false);
        tipAge.SetActiveRecursively(false);
        tipNet.SetActiveRecursively(false);
        pyramidPlane.SetActiveRecursively(false);
        txtNet = string.Empty;
        string url = "http://www.parent-data.example:99/APIParent/Parent.txt";

        www =  new WWW (url);
        // The loop breaks once i reaches 4, so the request is abandoned with txtNet empty after at
        // most four half-second waits, about two seconds.
        int i = 0;
        while (!www.isDone)
        {
            yield return new WaitForSeconds(0.5f);
            i++;
            if (i > 3)
            {
                
                txtNet = string.Empty;
                break;
                
            }
        }
        // Text is taken only from a finished request with no error. Otherwise GetDataNet receives
        // an empty string, and rank's handling of it decides which tip appears.
        if (www.isDone && www.error == null)
            txtNet = www.text;

        bgMubu.SetActive(false);
        tipDataLoading.SetActive(false);

        // The chart is drawn only when every check in GetDataNet passes.
        if (GetDataNet())
            StartCountPercent();
        
    }

    public void OnStartMenu4()
    {
        // The marker lines of an earlier visit go before the chart is drawn again.
        DeleteDrawLine();
        // The fetch runs as a coroutine, so this method returns before any data arrives.
        StartCoroutine(DownTxt());
    }
    /// <summary>
    /// Switching modes is ignored while any tip is showing, because the distribution or the
    /// averages may not be loaded then, and when the new mode has no average, so the chart and
    /// label stay on the mode shown.
    /// </summary>
    private void OnMenu4_Att()
    {
        if (tipAge.active || tipData.active || tipNet.active)
        {
            return;
        }
        attStatus = true;
        if (!GetPlayerArea())
        {
            attStatus = false;
            return;
        }
        // Old lines are removed before redrawing. Without this, each switch would add another
        // marker under parentLine.
        DeleteDrawLine();
        StartCountPercent();

    }
    private void OnMenu4_Med()
    {
        if (tipAge.active || tipData.active || tipNet.active)
        {
            return;
        }
        attStatus = false;

        if (!GetPlayerArea())
        {
            attStatus = true;
            return;
        }
        DeleteDrawLine();
        StartCountPercent();

    }

    /// <summary>
    /// Needs numGrade2 and index to be set first, which means a successful GetDataNet, or a
    /// successful GetPlayerArea after one.
    /// </summary>
    private void StartCountPercent()
    {
        parentLine.transform.localPosition = new Vector3(0, 0, 0);
        YPlanes = new float[5];
        areaPercent = new float[5];
        YPlanesOfLine = new float[5];
        // Color.white has every channel at 1, so this gives the 0–255 values 107, 213 and 225
        // scaled into the 0–1 range. It is overwritten below for either mode.
        Color color = new Color(Color.white.r / 255 * 107, Color.white.g / 255 * 213, Color.white.b / 255 * 225);
        if (attStatus)
        {
            this.numGrade = new float[] { numGrade2[0], numGrade2[1], numGrade2[2], numGrade2[3], numGrade2[4] };
            // numCount is the total of the five counts, and every share below divides by it.
            numCount = numGrade[0] + numGrade[1] + numGrade[2] + numGrade[3] + numGrade[4];
        }
        else
        {
            this.numGrade = new float[] { numGrade2[5], numGrade2[6], numGrade2[7], numGrade2[8], numGrade2[9] };
            numCount = numGrade[0] + numGrade[1] + numGrade[2] + numGrade[3] + numGrade[4];
        }
        float baseY = linePlane0.transform.localPosition.y;
        float topY = linePlane100.transform.localPosition.y;
        float x = linePlane100.transform.localPosition.x;

        // Example: counts 10, 20, 40, 20, 10 with baseY 0 and topY 200 give shares 0.1, 0.2, 0.4,
        // 0.2, 0.1. The cumulative tops YPlanes are then 20, 60, 140, 180, 200, and the band
        // midlines YPlanesOfLine are 10, 40, 100, 160, 190.
        areaPercent[0] = numGrade[0] / numCount;
        YPlanes[0] = (topY - baseY) * areaPercent[0];
        // YPlanes is measured from the base, while YPlanesOfLine adds baseY back. That puts the
        // midlines in the same local space as the marker points.
        YPlanesOfLine[0] = YPlanes[0] / 2 + baseY;

        for (int i = 1; i < 5; i++)
        {
            areaPercent[i] = numGrade[i] / numCount;
            YPlanes[i] = (topY - baseY) * areaPercent[i] + YPlanes[i - 1];
            YPlanesOfLine[i] = (topY - baseY) * areaPercent[i] / 2 + YPlanes[i - 1] + baseY;
        }

        for (int i = 0; i < 5; i++)
        {
            if (panelPlane[i].active == true)
            {
                // Every plane starts at the base. Its z steps from -10/320 for the first plane to
                // -6/320 for the fifth, so the planes sit at distinct depths. Inactive planes are
                // left where they are.
                panelPlane[i].transform.localPosition = new Vector3(x, baseY, (i-10) / 320f);
                // The z scale is the cumulative fraction times multiple. In the example, the third
                // plane gets 140/200 × multiple = 0.7 × multiple.
                panelPlane[i].transform.localScale = new Vector3(multiple, 1, YPlanes[i] * multiple / (topY - baseY));
            }
        }

        if (attStatus)
        {
            color = new Color(Color.white.r / 255 * 241, Color.white.g / 255 * 145, Color.white.b / 255 * 73);
            dian.spriteName = "dian";
            // Textures are assigned to all five planes, whether active or not.
            panelPlane[0].renderer.material.mainTexture = texturePlane[0];
            panelPlane[1].renderer.material.mainTexture = texturePlane[1];
            panelPlane[2].renderer.material.mainTexture = texturePlane[2];
            panelPlane[3].renderer.material.mainTexture = texturePlane[3];
            panelPlane[4].renderer.material.mainTexture = texturePlane[4];

        }
        else
        {
            color = new Color(Color.white.r / 255 * 107, Color.white.g / 255 * 213, Color.white.b / 255 * 225);
            dian.spriteName = "dian2";
            panelPlane[0].renderer.material.mainTexture = texturePlane[5];
            panelPlane[1].renderer.material.mainTexture = texturePlane[6];
            panelPlane[2].renderer.material.mainTexture = texturePlane[7];
            panelPlane[3].renderer.material.mainTexture = texturePlane[8];
            panelPlane[4].renderer.material.mainTexture = texturePlane[9];

        }

        //在Render的RGB填充完面积图后，确保正确的横纵坐标轴
        Vector3[] CPoints = new Vector3[3];
        // The marker is a 240-unit horizontal segment at the user's band midline, then a vertical
        // segment from its far end to y 100. In the example with index 3, it runs from (x, 160) to
        // (x+240, 160), then from (x+240, 100) to (x+240, 160).
        CPoints[0] = new Vector3(x, YPlanesOfLine[index], 0);
        CPoints[1] = new Vector3(x + 240, YPlanesOfLine[index], 0);
        CPoints[2] = new Vector3(x + 240, 100, 0);

        Vector3[] points = new Vector3[2] { CPoints[0], CPoints[1] };
        VectorLine line = new VectorLine("zAttLine1", points, null, 480, LineType.Continuous);
        Vector.SetColor(line, color);
        Vector.DrawLine3D(line);

        Vector3[] points2 = new Vector3[2] { CPoints[2], CPoints[1] };
        VectorLine line2 = new VectorLine("zAttLine2", points2, null, 480, LineType.Continuous);
        Vector.SetColor(line2, color);
        Vector.DrawLine3D(line2);
        // Parenting the lines under parentLine is what lets DeleteDrawLine find them later. Their
        // scale is reset to 1 after the reparenting.
        line.vectorObject.transform.parent=this.parentLine;
        line2.vectorObject.transform.parent = this.parentLine; 
        line.vectorObject.transform.localScale = new Vector3(1, 1, 1);
        line2.vectorObject.transform.localScale = new Vector3(1, 1, 1);
        // parentLine was zeroed at the top of this method. Here its z moves to -5 while x and y
        // stay as they are.
        parentLine.transform.localPosition = new Vector3(parentLine.transform.localPosition.x, parentLine.transform.localPosition.y, -5);

        // The dot goes at the end of the vertical segment at y 100, and only when the dot is
        // active.
        if (dian.gameObject.active)
        {
            dian.gameObject.transform.localPosition = new Vector3(CPoints[2].x, CPoints[2].y, -1.1f);
        }
        //文字输出
        WriteLabelStart();
    }

    /// <summary>
    /// The checks run in order: user averages first, then the band, then the downloaded counts.
    /// Each failure shows exactly one tip, hides the chart and returns false.
    /// </summary>
    private bool GetDataNet()
    {
        ParentConfig cfg = new ParentConfig();
        string name = "ParentData" + cfg.GetXMLTxt("currentUser", string.Empty);
        if (!GetParentTrend(name))
        {
            pyramidPlane.SetActiveRecursively(false);
            tipData.SetActiveRecursively(true);
            tipAge.SetActiveRecursively(false);
            tipNet.SetActiveRecursively(false);
            return false;
        }
        // An average of exactly zero for the current mode counts as no data.
        if (!GetPlayerArea())
        {
            pyramidPlane.SetActiveRecursively(false);
            tipData.SetActiveRecursively(true);
            tipAge.SetActiveRecursively(false);
            tipNet.SetActiveRecursively(false);
            return false;
        }
        
        string[] numData = rank.GetArrayData(txtNet);
        if (numData == null)
        {
            pyramidPlane.SetActiveRecursively(false);
            tipNet.SetActiveRecursively(true);
            tipAge.SetActiveRecursively(false);
            tipData.SetActiveRecursively(false);
            return false; 
        }
        if (numData[0] == "ageError")
        {
            pyramidPlane.SetActiveRecursively(false);
            tipNet.SetActiveRecursively(false);
            tipAge.SetActiveRecursively(true);
            tipData.SetActiveRecursively(false);
            return false;
        }
        this.numGrade2 = new float[10] { float.Parse(numData[0]),
                                        float.Parse(numData[1]), 
                                        float.Parse(numData[2]), 
                                        float.Parse(numData[3]), 
                                        float.Parse(numData[4]), 
                                        float.Parse(numData[5]), 
                                        float.Parse(numData[6]), 
                                        float.Parse(numData[7]), 
                                        float.Parse(numData[8]), 
                                        float.Parse(numData[9]) };
        pyramidPlane.SetActiveRecursively(true);
        tipData.SetActiveRecursively(false); 
        tipAge.SetActiveRecursively(false);
        tipNet.SetActiveRecursively(false);
        return true;
    }
    /// <summary>
    /// Unlike ParentMenu3's GetParentTrend, this keeps both averages separately instead of only the
    /// larger one. It uses truncating integer division, so a sum of 147 over 3 records gives 49.
    /// </summary>
    private bool GetParentTrend(string name)
    {
        ParentXMLControl.PlayerData playerData = new ParentXMLControl.PlayerData();
        if (!playerData.LoadPlayer(name))
        {
            return false;
        }
        ParentXMLControl.PlayerData.PlayerDataXML_Parent trend = playerData.GetData();
        if (trend == null)
        {
           
            return false;
        }
        if (trend.date == null)
        {
            
            return false;
        }
        if (trend.date.Length == 0)
        {
            
            return false;
        }
        int att = 0;
        int med = 0;
        for (int i = 0; i < trend.date.Length; i++)
        {
            att += trend.date[i].attValue;
            med += trend.date[i].medValue;
        }

        this.avgATT = att / trend.date.Length;
        this.avgMED = med / trend.date.Length;
        return true;
    }
    /// <summary>
    /// Maps the current mode's average to a twenty-point band: 1–19 → 0, 20–39 → 1, 40–59 → 2,
    /// 60–79 → 3, 80–100 → 4. It returns false only for zero. A value above 100 or below 0 still
    /// returns true but leaves index as it was.
    /// </summary>
    private bool GetPlayerArea()
    {
        
        dataArea = 0;
        //计算分布区域
        if (attStatus)
        {
            dataArea = this.avgATT;
        }
        else
        {
            dataArea = this.avgMED;
        }
        if (dataArea == 0)
        {
            return false;
        }
        
        if (dataArea > 0 && dataArea < 20)
        {
            index = 0;
        }
        if (dataArea >= 20 && dataArea < 40)
        {
            index = 1;
        }
        if (dataArea >= 40 && dataArea < 60)
        {
            index = 2;
        }
        if (dataArea >= 60 && dataArea < 80)
        {
            index = 3;
        }
        if (dataArea >= 80 && dataArea <= 100)
        {
            index = 4;
        }
        return true;
    }
    /// <summary>
    /// The percent shown is the share of all counts in lower bands plus half the user's own band,
    /// truncated to a whole number. With the example shares and dataArea 45, 0.1 + 0.2 + 0.4/2 =
    /// 0.5 gives 50%. In the top band, 1 − 0.1/2 gives 95%, the same as the four lower shares plus
    /// half the fifth.
    /// </summary>
    private void WriteLabelStart()
    {
        if (dataArea > 0 && dataArea < 20)
        {
            // Every band uses the same title key; only the percentage differs.
            lbTitle.text = Localization.instance.Get("parentRankTitle0");
            lbPercent.text = (int)((areaPercent[0] / 2) * 100) + "%";
        }
        if (dataArea >= 20 && dataArea < 40)
        {
            lbTitle.text = Localization.instance.Get("parentRankTitle0");
            lbPercent.text = (int)((areaPercent[0] + areaPercent[1] / 2) * 100) + "%";
        }
        if (dataArea >= 40 && dataArea < 60)
        {
            lbTitle.text = Localization.instance.Get("parentRankTitle0");
            lbPercent.text = (int)((areaPercent[0] + areaPercent[1] + areaPercent[2] / 2) * 100) + "%";
        }
        if (dataArea >= 60 && dataArea < 80)
        {
            lbTitle.text = Localization.instance.Get("parentRankTitle0");
            lbPercent.text = (int)((areaPercent[0] + areaPercent[1] + areaPercent[2] + areaPercent[3] / 2) * 100) + "%";
        }
        if (dataArea >= 80 && dataArea <= 100)
        {
            lbPercent.text = (int)((1 - areaPercent[4] / 2) * 100) + "%";
            lbTitle.text = Localization.instance.Get("parentRankTitle0");
            
        }
    }

    /// <summary>
    /// GetComponentsInChildren returns parentLine's own Transform at element 0, so the loop starts
    /// at 1 and visits childCount entries. Destroy is deferred to the end of the frame, so
    /// childCount does not shrink during the loop. Nothing is destroyed while parentLine is
    /// inactive.
    /// </summary>
    private void DeleteDrawLine()
    {
        if (parentLine.childCount > 0)
        {
            translines = parentLine.GetComponentsInChildren<Transform>();
            for (int i = 1; i < parentLine.childCount + 1; i++)
            {
                if (parentLine.gameObject.active)
                {
                    Destroy(translines[i].gameObject);
                }
            }

        }
    }

}
