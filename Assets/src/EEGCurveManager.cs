/*
 * Draws a scrolling headset-signal trace as a green Vectrosity line over a white axis with tick
 * marks and red labels from -2000 to 2000. Start builds every line through InitLine and leaves
 * them hidden. ShowEEGCure makes them visible and starts three coroutines, and Disable hides them
 * again and stops the two that were started by name. UpdataHeadsetData copies the selected
 * ThinkGearManager channel into channelValue every frame, while UpdateRawVector, on a moveSpeed
 * timer, moves each point's height one slot left and puts the newest channelValue at the right
 * end. The grid and the raw trace share scaleOfScreen, so Scalevalue and the raw loop must use the
 * same factor for readings to line up with the ticks.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
public class EEGCurveManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start after InitLine, so it stays null until this component's Start has run.
    /// </summary>
    public static EEGCurveManager instance;
    Camera curveCamera;
    /// <summary>
    /// Seconds between scroll steps. Each step moves every sample one point left, so with 51 points
    /// and moveSpeed 0.1 a reading crosses the screen in about 5 s.
    /// </summary>
    public float moveSpeed;
    /// <summary>
    /// Read only by InitLine, which sizes linepoints to segments + 1, so changing it takes effect
    /// only when InitLine runs again.
    /// </summary>
    public int segments = 50;
    public float lineWeiht = 2.0f;
    public Material lineMaterial;
    /// <summary>
    /// Points of the trace. Their x values are set once by MakeCurveInLine and kept, and the update
    /// loops change only y.
    /// </summary>
    Vector2[] linepoints;
    public GameObject detection;
    public UILabel sgValue;

    VectorLine line;
    VectorLine zLine;
    VectorLine textline0;
    VectorLine z500Line;
    VectorLine textline500;
    VectorLine z500_Line;
    VectorLine textline_500;
    VectorLine z1000Line;
    VectorLine z1000_Line;
    VectorLine textline1000;
    VectorLine textline_1000;
    VectorLine z1500Line;
    VectorLine z1500_Line;
    VectorLine textline1500;
    VectorLine textline_1500;
    VectorLine z2000Line;
    VectorLine z2000_Line;
    VectorLine textline2000;
    VectorLine textline_2000;
    VectorLine vxLine;
    Vector2[] curvePoints;
    bool rawOnce = true;
    bool medOnce = false;
    bool attOnce = false;
    int dataType = 0;
    /// <summary>
    /// Written by UpdataHeadsetData every frame and read by UpdateRawVector once per step. Only the
    /// value current at a step is drawn, and readings from the frames in between are dropped.
    /// </summary>
    double channelValue = 0;
    /// <summary>
    /// Set by ShowEEGCure and cleared by Disable. While it is true, further ShowEEGCure calls
    /// return at once, so the coroutines are not started a second time.
    /// </summary>
    bool isShow = false;
    float scaleOfScreen;

	// Use this for initialization
	void Start () 
    {
        InitLine();
        instance = this;
        detection.SetActive(false);

	}

    void ShowEEGCure()
    {
        Debug.Log("show curve");
        // A second call before Disable would otherwise start a second set of coroutines scrolling
        // the same points.
        if (isShow)
            return;

        // InitLine creates new VectorLine objects for the trace and for every grid field, so a
        // lost trace object rebuilds the whole display before the activation below.
        if (line == null || line.vectorObject == null) InitLine();

        detection.SetActive(true);
        zLine.active = true;
        textline0.active = true;
        z500Line.active = true;
        textline500.active = true;
        z500_Line.active = true;
        textline_500.active = true;
        z1000Line.active = true;
        z1000_Line.active = true;
        textline1000.active = true;
        textline_1000.active = true;
        z1500Line.active = true;
        z1500_Line.active = true;
        textline1500.active = true;
        textline_1500.active = true;
        z2000Line.active = true;
        z2000_Line.active = true;
        textline2000.active = true;
        textline_2000.active = true;
        vxLine.active = true;
        
        line.active = true;

        // Started by name so that Disable can end them with StopCoroutine(string), which only
        // matches coroutines started with the same string.
        StartCoroutine("UpdateRawVector");
        StartCoroutine("UpdataHeadsetData");
        // Started from its IEnumerator rather than by name. It ends by itself after calling
        // Disable.
        StartCoroutine(CheckingClickScreen());
        

        isShow = true;
    }

    public void Disable()
    {
        detection.SetActive(false);
        Debug.Log("disable......");
        // rawOnce stays true here, so a later ShowEEGCure restarts the raw loop with the points
        // where they were left.
        StopCoroutine("UpdateRawVector");
        StopCoroutine("UpdataHeadsetData");
        zLine.active = false;
        textline0.active = false;
        z500Line.active = false;
        textline500.active = false;
        z500_Line.active = false;
        textline_500.active = false;
        z1000Line.active = false;
        z1000_Line.active = false;
        textline1000.active = false;
        textline_1000.active = false;
        z1500Line.active = false;
        z1500_Line.active = false;
        textline1500.active = false;
        textline_1500.active = false;
        z2000Line.active = false;
        z2000_Line.active = false;
        textline2000.active = false;
        textline_2000.active = false;
        vxLine.active = false;
        line.active = false;

        isShow = false;
    }


    #region Vector

    void InitLine()
    {
        // scaleOfScreen is pixels per grid unit, so 200 units span 200/153600 of the height per
        // unit; on a 768 px screen that is 1.0 px per unit, and the ±2000 ticks at ±200 units sit
        // 200 px from the centre.
        scaleOfScreen = (200.0f / 153600.0f) * Screen.height;
        // Scalevalue must run after scaleOfScreen is set, because every tick and label position is
        // multiplied by it; it also creates the grid lines that the deactivation below touches.
        Scalevalue();
        // All four points share the mid-height y, so the Bezier is a flat line at the centre that
        // starts at x = 70 and ends at the right edge. Only its x positions survive, because the
        // update loops overwrite y.
        curvePoints = new Vector2[] { new Vector2(70, Screen.height * 0.5f), new Vector2((Screen.width - 70) * 0.33333f, Screen.height * 0.5f),
                                      new Vector2(Screen.width , Screen.height * 0.5f),
                                      new Vector2((Screen.width - 70) * 0.66666f, Screen.height * 0.5f) };
        // segments + 1 points give segments pieces for a continuous line.
        linepoints = new Vector2[segments + 1];
        line = new VectorLine("line", linepoints, lineMaterial, lineWeiht, LineType.Continuous);
        Vector.SetColor(line, Color.green);
        // Fills linepoints from the curve. This is the only place their x coordinates are set.
        Vector.MakeCurveInLine(line, curvePoints, segments);

        Vector.DrawLine(line);

        rawOnce = true;
        // Gives the vector camera depth 100 so that it renders after cameras with lower depth.
        Vector.SetVectorCamDepth(100);
        // Everything starts hidden, and ShowEEGCure switches it on.
        zLine.active = false;
        textline0.active = false;
        z500Line.active = false;
        textline500.active = false;
        z500_Line.active = false;
        textline_500.active = false;
        z1000Line.active = false;
        z1000_Line.active = false;
        textline1000.active = false;
        textline_1000.active = false;
        z1500Line.active = false;
        z1500_Line.active = false;
        textline1500.active = false;
        textline_1500.active = false;
        z2000Line.active = false;
        z2000_Line.active = false;
        textline2000.active = false;
        textline_2000.active = false;
        vxLine.active = false;
        line.active = false;

    }


    /// <summary>
    /// Sets every point's y to 0, the bottom edge in these screen-pixel coordinates, and keeps each
    /// x. The scrolling then refills from the right.
    /// </summary>
    void ResetVector()
    {
        for (int i = 0; i < linepoints.Length; i++)
        {
            if (i != linepoints.Length - 1)
            {
              
                linepoints[i] = new Vector2(linepoints[i].x, 0.0f );
            }
            else
            {
               
                linepoints[i] = new Vector2(linepoints[i].x, 0.0f);
            }
        }
       

        Vector.DrawLine(line);
    }

    IEnumerator CheckingClickScreen()
    {
        // A touch already on screen during the first half second is not checked. After that, the
        // first frame with any touch calls Disable.
        yield return new WaitForSeconds(0.5f);
        // Only touch-screen contacts appear in Input.touches, so a mouse click does not end the
        // display.
        while (Input.touches.Length<=0)
        {
            yield return null;
        }
        Disable();
    }

    IEnumerator UpdateRawVector()
    {
        // rawOnce is set true by InitLine, so the loop runs until Disable stops it by name.
        while (rawOnce)
        {

            // The loop walks upward, so point i reads point i + 1 before that point is
            // overwritten. With 51 points, the sample appended now reaches index 0 after 50 steps
            // and is dropped on the next.
            for (int i = 0; i < linepoints.Length; i++)
            {

                // The signal-quality label is refreshed from ThinkGearManager on every pass.
                sgValue.text = ThinkGearManager.instance.GetWave_quality().ToString();
                if (i != linepoints.Length - 1)
                {
                    // Copying only y keeps the fixed x spacing from InitLine, which makes the
                    // trace appear to scroll left.
                    linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);
                }
                else
                {
                    // A raw sample is scaled by 0.1 and then by scaleOfScreen, so on a 768 px
                    // screen a reading of 500 sits 50 px above centre, level with the 500 tick.
                    linepoints[i] = new Vector2(linepoints[i].x, (float)(channelValue * 0.1f) * scaleOfScreen + Screen.height * 0.5f);
                }
            }


            Vector.DrawLine(line);
            // moveSpeed sets the scroll rate independently of the frame rate. Any frames in
            // between change nothing in the trace.
            yield return new WaitForSeconds(moveSpeed);
        }
    }

    /// <summary>
    /// Same shift-left scheme as UpdateRawVector, but the new point comes straight from
    /// ThinkGearManager's meditation reading rather than through channelValue.
    /// </summary>
    IEnumerator UpdateMedVector()
    {
        while (medOnce)
        {

            for (int i = 0; i < linepoints.Length; i++)
            {


                if (i != linepoints.Length - 1)
                {
                    linepoints[i] = new Vector2(linepoints[i].x, linepoints[i+1].y);
                }
                else
                {
                    // Unlike the raw loop, meditation is not multiplied by scaleOfScreen, so its
                    // height does not match the grid ticks.
                    linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetMeditation() * 0.1f + Screen.height * 0.5f);
                }
            }


            Vector.DrawLine(line);
            yield return new WaitForSeconds(moveSpeed);
        }
    }


    /// <summary>
    /// Same shift-left scheme, with the new point taken from ThinkGearManager's attention reading.
    /// </summary>
    IEnumerator UpdateAttVector()
    {
        while (attOnce)
        {

            for (int i = 0; i < linepoints.Length; i++)
            {


                if (i != linepoints.Length - 1)
                {
                    linepoints[i] = new Vector2(linepoints[i].x, linepoints[i+1].y);
                }
                else
                {
                    // As with meditation, attention is scaled by 0.1 only, with no scaleOfScreen
                    // factor.
                    linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetAttention() * 0.1f + Screen.height * 0.5f);
                }
            }


            Vector.DrawLine(line);
            yield return new WaitForSeconds(moveSpeed);
        }
    }


    #endregion





    #region Other


    /// <summary>
    /// Builds the white horizontal axis, four tick pairs above and below it, the red labels and the
    /// vertical axis. Every offset is in grid units multiplied by scaleOfScreen, so it depends on
    /// InitLine setting that field first.
    /// </summary>
    void Scalevalue()
    {
        Vector2[] points0 = new Vector2[2];
        // The axis starts at x = 50, leaving the left margin for labels drawn from x = 0.
        points0[0] = new Vector2(50, Screen.height * 0.5f);
        points0[1] = new Vector2(Screen.width, Screen.height * 0.5f);
        zLine = new VectorLine("zLine", points0, null, 1, LineType.Continuous);
        Vector.SetColor(zLine, Color.white);

        Vector.DrawLine(zLine);

        textline0 = new VectorLine("0", new Vector2[2], Color.red, null, 1, LineType.Points);
        // The 0 label's 5 px lift is not multiplied by scaleOfScreen, unlike the other labels'
        // offsets.
        Vector.MakeTextInLine(textline0, "0", new Vector2(10f, Screen.height * 0.5f + 5f), 10);
        Vector.DrawLine(textline0);

        Vector2[] points500 = new Vector2[2];
        // A tick at 50 units matches a raw reading of 500, because UpdateRawVector also multiplies
        // by 0.1. Ticks run from x 50 to 70 and end where the trace starts.
        points500[0] = new Vector2(50, Screen.height * 0.5f + 50f* scaleOfScreen);
        points500[1] = new Vector2(70, Screen.height * 0.5f + 50f * scaleOfScreen);
        z500Line = new VectorLine("z500Line", points500, null, 1, LineType.Continuous);
        Vector.SetColor(z500Line, Color.white);

        Vector.DrawLine(z500Line);

        textline500 = new VectorLine("500", new Vector2[2], Color.red, null, 1, LineType.Points);
        // The label sits 5 units above its tick, at 55 rather than 50.
        Vector.MakeTextInLine(textline500, "500", new Vector2(0f, Screen.height * 0.5f + 55f* scaleOfScreen), 10);
        Vector.DrawLine(textline500);

        Vector2[] points_500 = new Vector2[2];
        points_500[0] = new Vector2(50, Screen.height * 0.5f - 50f * scaleOfScreen);
        points_500[1] = new Vector2(70, Screen.height * 0.5f - 50f * scaleOfScreen);
        z500_Line = new VectorLine("z500_Line", points_500, null, 1, LineType.Continuous);
        Vector.SetColor(z500_Line, Color.white);

        Vector.DrawLine(z500_Line);
        textline_500 = new VectorLine("-500", new Vector2[2], Color.red, null, 1, LineType.Points);
        // At -45 the label is again 5 units above its tick at -50, so labels sit above their ticks
        // on both sides of the axis.
        Vector.MakeTextInLine(textline_500, "-500", new Vector2(0f, Screen.height * 0.5f - 45f* scaleOfScreen), 10);
        Vector.DrawLine(textline_500);

        Vector2[] points1000 = new Vector2[2];
        points1000[0] = new Vector2(50, Screen.height * 0.5f + 100f* scaleOfScreen);
        points1000[1] = new Vector2(70, Screen.height * 0.5f + 100f* scaleOfScreen);
        z1000Line = new VectorLine("z1000Line", points1000, null, 1, LineType.Continuous);
        Vector.SetColor(z1000Line, Color.white);

        Vector.DrawLine(z1000Line);

        Vector2[] points_1000 = new Vector2[2];
        points_1000[0] = new Vector2(50, Screen.height * 0.5f - 100f * scaleOfScreen);
        points_1000[1] = new Vector2(70, Screen.height * 0.5f - 100f * scaleOfScreen);
        z1000_Line = new VectorLine("z1000_Line", points_1000, null, 1, LineType.Continuous);
        Vector.SetColor(z1000_Line, Color.white);

        Vector.DrawLine(z1000_Line);

        textline1000 = new VectorLine("1000", new Vector2[2], Color.red, null, 1, LineType.Points);
        Vector.MakeTextInLine(textline1000, "1000", new Vector2(0f, Screen.height * 0.5f + 105f* scaleOfScreen), 10);
        Vector.DrawLine(textline1000);
        textline_1000 = new VectorLine("-1000", new Vector2[2], Color.red, null, 1, LineType.Points);
        Vector.MakeTextInLine(textline_1000, "-1000", new Vector2(0f, Screen.height * 0.5f - 95f* scaleOfScreen), 10);
        Vector.DrawLine(textline_1000);

        Vector2[] points1500 = new Vector2[2];
        points1500[0] = new Vector2(50, Screen.height * 0.5f + 150f* scaleOfScreen);
        points1500[1] = new Vector2(70, Screen.height * 0.5f + 150f * scaleOfScreen);
        z1500Line = new VectorLine("z1500Line", points1500, null, 1, LineType.Continuous);
        Vector.SetColor(z1500Line, Color.white);

        Vector.DrawLine(z1500Line);

        Vector2[] points_1500 = new Vector2[2];
        points_1500[0] = new Vector2(50, Screen.height * 0.5f - 150f* scaleOfScreen);
        points_1500[1] = new Vector2(70, Screen.height * 0.5f - 150f* scaleOfScreen);
        z1500_Line = new VectorLine("z1500_Line", points_1500, null, 1, LineType.Continuous);
        Vector.SetColor(z1500_Line, Color.white);

        Vector.DrawLine(z1500_Line);

        textline1500 = new VectorLine("1500", new Vector2[2], Color.red, null, 1, LineType.Points);
        Vector.MakeTextInLine(textline1500, "1500", new Vector2(0f, Screen.height * 0.5f + 155f * scaleOfScreen), 10);
        Vector.DrawLine(textline1500);
        textline_1500 = new VectorLine("-1500", new Vector2[2], Color.red, null, 1, LineType.Points);
        Vector.MakeTextInLine(textline_1500, "-1500", new Vector2(0f, Screen.height * 0.5f - 145f * scaleOfScreen), 10);
        Vector.DrawLine(textline_1500);

        Vector2[] points2000 = new Vector2[2];
        // On a 1080 px screen scaleOfScreen is 1.40625, so this tick lies at 540 + 281.25 = 821.25
        // px.
        points2000[0] = new Vector2(50, Screen.height * 0.5f + 200f * scaleOfScreen);
        points2000[1] = new Vector2(70, Screen.height * 0.5f + 200f * scaleOfScreen);
        z2000Line = new VectorLine("z2000Line", points2000, null, 1, LineType.Continuous);
        Vector.SetColor(z2000Line, Color.white);

        Vector.DrawLine(z2000Line);

        Vector2[] points_2000 = new Vector2[2];
        points_2000[0] = new Vector2(50, Screen.height * 0.5f - 200f* scaleOfScreen);
        points_2000[1] = new Vector2(70, Screen.height * 0.5f - 200f* scaleOfScreen);
        z2000_Line = new VectorLine("z2000_Line", points_2000, null, 1, LineType.Continuous);
        Vector.SetColor(z2000_Line, Color.white);

        Vector.DrawLine(z2000_Line);

        textline2000 = new VectorLine("2000", new Vector2[2], Color.red, null, 1, LineType.Points);
        Vector.MakeTextInLine(textline2000, "2000", new Vector2(0f, Screen.height * 0.5f + 205f* scaleOfScreen), 10);
        Vector.DrawLine(textline2000);
        textline_2000 = new VectorLine("-2000", new Vector2[2], Color.red, null, 1, LineType.Points);
        Vector.MakeTextInLine(textline_2000, "-2000", new Vector2(0f, Screen.height * 0.5f - 195f* scaleOfScreen), 10);
        Vector.DrawLine(textline_2000);

        // The vertical axis sits at x = 70, the trace's starting x, and spans exactly the ±2000
        // ticks.
        Vector2[] points = new Vector2[] { new Vector2(70, Screen.height * 0.5f - 200f * scaleOfScreen), new Vector2(70, Screen.height * 0.5f + 200f* scaleOfScreen) };
        vxLine = new VectorLine("xLine", points, null, 1, LineType.Continuous);
        Vector.SetColor(vxLine, Color.white);
        Vector.DrawLine(vxLine);

    }

    /// <summary>
    /// Polls every frame so that channelValue always holds the selected channel's reading; dataType
    /// picks the channel, and nothing shown changes it from 0 (raw).
    /// </summary>
    IEnumerator UpdataHeadsetData()
    {
        // Yields every frame and never ends by itself; only Disable's StopCoroutine by name stops
        // it.
        while (true)
        {
            // For a value outside 0–13, channelValue keeps its last value.
            switch (dataType)
            {
                case 0:
                    channelValue = ThinkGearManager.instance.headsetData1.raw;
                    break;
                case 1:
                    channelValue = ThinkGearManager.instance.headsetData1.zone;
                    break;
                case 2:
                    channelValue = ThinkGearManager.instance.headsetData1.highAlpha;
                    break;
                case 3:
                    channelValue = ThinkGearManager.instance.headsetData1.lowAlpha;
                    break;
                case 4:
                    channelValue = ThinkGearManager.instance.headsetData1.highBeta;
                    break;
                case 5:
                    channelValue = ThinkGearManager.instance.headsetData1.lowBeta;
                    break;
                case 6:
                    channelValue = ThinkGearManager.instance.headsetData1.highGamma;
                    break;
                case 7:
                    channelValue = ThinkGearManager.instance.headsetData1.lowGamma;
                    break;
                case 8:
                    channelValue = ThinkGearManager.instance.headsetData1.theta;
                    break;
                case 9:
                    channelValue = ThinkGearManager.instance.headsetData1.delta;
                    break;
                case 10:
                    channelValue = ThinkGearManager.instance.headsetData1.poorSignalValue;
                    break;
                case 11:
                    channelValue = ThinkGearManager.instance.headsetData1.attention;
                    break;
                case 12:
                    channelValue = ThinkGearManager.instance.headsetData1.meditation;
                    break;
                case 13:
                    channelValue = ThinkGearManager.instance.headsetData1.blink;
                    break;
            }

            yield return null;
        }


    }

    #endregion
}
