/*
 * Builds a results screen from the HeadsetLogger's MacroLogDetails list. Start runs the MacroXp
 * analyses (histogram, curve, zone percentages and scores), fills the labels, and draws the att
 * and med samples as two VectorLines parented under this object. Part 1 shows five zone bars with
 * an att/med toggle, part 2 shows the curves, and the help panel hides both while radio buttons
 * switch its info planes. showPart records which part to restore when help closes. Every other
 * method relies on Start having found the logger and filled the zoneProgress arrays, and
 * ClosePlane tears down the lines and this object and then notifies ThinkGearManager.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// result plane controller
/// </summary>
public class MacroResultController : MonoBehaviour {
    public static MacroResultController instance;
    public GameObject[] zonePercentObjects;//this array contains the 5 gameobjects that containning the zoneData and titles.
    /// <summary>
    /// One animator per bar, taken from the same object as the matching zoneProgress slider; both
    /// arrays are filled together in Start.
    /// </summary>
    private DymanicProgressbarController[] dynamicProgressBarControllers;
    public Color[] attZoneColors;
    public Color[] medZoneColors;
    public GameObject attShowButton;
    public GameObject medShowButton;
    public UILabel[] zoneValues;
    /// <summary>
    /// Index order 0..4 matches the zone fields p0, p20, p40, p60, p80 used by the
    /// GetXxxZonePercentByIndex methods.
    /// </summary>
    private UISlider[] zoneProgress;

    /// <summary>
    /// Curve grid corners in world space: the x span is split by the sample count, and the y span
    /// is split by 100 so a value of 100 reaches topLeftPos height.
    /// </summary>
    public GameObject bottomLeftPos, bottomRightPos, topLeftPos;//plane position
    public Material attLineMaterial;
    public Material medLineMaterial;
    /// <summary>
    /// Each stays null when its mode has fewer than two samples, so every use checks for null
    /// first.
    /// </summary>
    VectorLine attLine, medLine;
    public GameObject commonPanel;
    public GameObject part1Plane;
    public GameObject part2Plane;
    /// <summary>
    /// Decides which zone data, bar sprite colour and histogram text ShowZonePercent uses.
    /// </summary>
    CurrentShowType showType = CurrentShowType.att;//当前显示的类型
    /// <summary>
    /// Lets CloseHelpInfoPanel return to the part that was open; ClosePlane sets END.
    /// </summary>
    CurrentShowPart showPart = CurrentShowPart.PART1;//当前显示的part
    int attScore;
    int medScore;
    private float attEff;
    private float medEff;

    public UILabel attScoreText;
    public UILabel medScoreText;
    public GameObject helpPanel;
    public UICheckbox helpHistogramRadioBtn, helpCurveRadioBtn, helpScoreRadioBtn, helpEffRadioBtn;
    public GameObject
        helpInfoPlane1,
        helpInfoPlane2,
        helpInfoPlane3,
        helpInfoPlane4;


    HeadsetLogger logger;
    /// <summary>
    /// A p0 of -1 marks a mode with no data; Start and ShowZonePercent test only p0.
    /// </summary>
    MacroXp.MacroLogZonePercent attZonePercent;
    MacroXp.MacroLogZonePercent medZonePercent;

    //direction for ZonePercent
    int histogramAnalyseAtt = 0;
    /// <summary>
    /// As with the att value, -1 leaves the text empty and any other value is appended to the
    /// localization key.
    /// </summary>
    int histogramAnalyseMed = 0;

    //direction for CurveGraph
    int curveAnalyseAtt = 0;
    /// <summary>
    /// -1 omits that mode from the curve label; other values pick the tgmResultPageCurveAnalyse key
    /// suffix.
    /// </summary>
    int curveAnalyseMed = 0;

    public UILabel histogramAnalyseLabel;
    public UILabel curveAnalyseLabelAtt;
    public UILabel curAnalyseLabelMed;

    private enum CurrentShowPart {
        PART1,
        PART2,
        END,
    }
    private enum CurrentShowType {
        att,
        med,
    }
    public UICheckbox[] languages;
    /// <summary>
    /// If the logger or its details are missing, the object is destroyed at once and Start returns
    /// early, so instance is never set and no line is drawn.
    /// </summary>
    void Start() {
        logger = FindObjectOfType(typeof(HeadsetLogger)) as HeadsetLogger;
        if (logger == null || logger.MacroLogDetails == null) {
            DestroyImmediate(this.gameObject);
            Debug.Log("Macro Result Error.Logger missing. or logger.MacroLogDetails == null");
            return;
        }
        // Pulls the panel forward to z -100 and shrinks it to 80% on x and y.
        transform.localPosition = new Vector3(0, 0, -100);
        transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        // Subscribes the help radio-button handlers that OnDisable later removes.
        InitTheLanguageSelectionState();
        InitHelpButtonMessage();
        //Analyse Histogram
        histogramAnalyseAtt = MacroXp.AnalyseHistogram(logger.MacroLogDetails, MacroXp.MacroXp_TYPE.AttMode);
        histogramAnalyseMed = MacroXp.AnalyseHistogram(logger.MacroLogDetails, MacroXp.MacroXp_TYPE.MedMode);
        //Analyse Curve
        curveAnalyseAtt = MacroXp.AnalyseCurve(logger.MacroLogDetails, MacroXp.MacroXp_TYPE.AttMode);
        curveAnalyseMed = MacroXp.AnalyseCurve(logger.MacroLogDetails, MacroXp.MacroXp_TYPE.MedMode);
        //UpdateCurveText
        string attContent = curveAnalyseAtt == -1 ? string.Empty : "ATT:" + (Localization.instance != null ? Localization.instance.Get("tgmResultPageCurveAnalyse" + curveAnalyseAtt) : string.Empty);
        string medContent = curveAnalyseMed == -1 ? string.Empty : "MED:" + (Localization.instance != null ? Localization.instance.Get("tgmResultPageCurveAnalyse" + curveAnalyseMed) : string.Empty);
        curveAnalyseLabelAtt.text = attContent + " " + medContent;
        //get analyse data
        attZonePercent = MacroXp.CountAttZonePercent(logger.MacroLogDetails);
        medZonePercent = MacroXp.CountMedZonePercent(logger.MacroLogDetails);

        //初始化进度条
        zoneProgress = new UISlider[5];
        dynamicProgressBarControllers = new DymanicProgressbarController[5];
        for (int i = 0; i < 5; i++) {
            //找到进度条
            zoneProgress[i] = zonePercentObjects[i].transform.FindChild("macroZonePercentProgress").GetComponent<UISlider>();
            dynamicProgressBarControllers[i] = zoneProgress[i].GetComponent<DymanicProgressbarController>();
        }
        //显示Att数据
        if (attZonePercent.p0 != -1) {
            ShowAttZonePercent();
            if (medZonePercent.p0 == -1) {
                medShowButton.collider.enabled = false;
                TweenColor.Begin(medShowButton.gameObject, 0.1f, new Color(0.18f, 0.18f, 0.18f, 0.18f));
            }
        }
        //显示med数据
        else if (medZonePercent.p0 != -1) {
            ShowMedZonePercent();
            attShowButton.collider.enabled = false;
            TweenColor.Begin(attShowButton.gameObject, 0.1f, new Color(0.18f, 0.18f, 0.18f, 0.18f));
        }
        //所有值都为-1
        else {
            ShowAttZonePercent();
            medShowButton.collider.enabled = false;
            TweenColor.Begin(medShowButton.gameObject, 0.1f, new Color(0.18f, 0.18f, 0.18f, 0.18f));
            attShowButton.collider.enabled = false;
            TweenColor.Begin(attShowButton.gameObject, 0.1f, new Color(0.18f, 0.18f, 0.18f, 0.18f));
        }

        //创建点
        //set camera pos
        Camera cam = GameObject.Find("ThinkGearCamera").camera;
        Vector.SetCamera3D(cam);
        Vector3[] attPoints = GetAttPointsFromLogData(logger.MacroLogDetails);
        // A continuous line needs at least two points. It is hidden until part 2 opens, and its
        // parent and layer are set to this object's so it moves with the panel and renders on the
        // same layer.
        if (attPoints != null && attPoints.Length > 1) {
            attLine = new VectorLine("attLine", attPoints, attLineMaterial, 1f, LineType.Continuous);
            Vector.DrawLine3D(attLine);
            attLine.vectorObject.layer = gameObject.layer;
            attLine.vectorObject.transform.parent = gameObject.transform;
            attLine.active = false;
        }

        Vector3[] medPoints = GetMedPointsFromLogData(logger.MacroLogDetails);
        if (medPoints != null && medPoints.Length > 1) {
            // Same setup as the att line, drawn at width 1.5 instead of 1.
            medLine = new VectorLine("medLine", medPoints, medLineMaterial, 1.5f, LineType.Continuous);
            Vector.DrawLine3D(medLine);
            medLine.vectorObject.layer = gameObject.layer;
            medLine.vectorObject.transform.parent = gameObject.transform;
            medLine.active = false;
        }

        attScore = MacroXp.CountAttScore(logger.MacroLogDetails);
        medScore = MacroXp.CountMedScore(logger.MacroLogDetails);
        // A score of -1 means no data and is shown as "--".
        attScoreText.text = attScore == -1 ? "--" : attScore + string.Empty;
        medScoreText.text = medScore == -1 ? "--" : medScore + string.Empty;

        // Part 1 is shown first with help and part 2 hidden, and instance is assigned last so it
        // is only set on a fully built panel.
        ShowPart1Plane();
        helpPanel.SetActiveRecursively(false);
        part2Plane.SetActiveRecursively(false);
        instance = this;
    }

    /// <summary>
    /// Removes the three handlers added in InitHelpButtonMessage so a disabled panel no longer
    /// reacts to the checkboxes.
    /// </summary>
    void OnDisable() {
        if (helpHistogramRadioBtn != null) {
            helpHistogramRadioBtn.onStateChange -= ShowHistogramHelpInfo;
        }
        if (helpCurveRadioBtn != null) {
            helpCurveRadioBtn.onStateChange -= ShowCurveHelpInfo;
        }
        if (helpScoreRadioBtn != null) {
            helpScoreRadioBtn.onStateChange -= ShowScoreHelpInfo;
        }
    }

    void InitHelpButtonMessage() {
        if (helpHistogramRadioBtn != null) {
            helpHistogramRadioBtn.onStateChange += new UICheckbox.OnStateChange(ShowHistogramHelpInfo);
        }
        if (helpCurveRadioBtn != null) {
            helpCurveRadioBtn.onStateChange += new UICheckbox.OnStateChange(ShowCurveHelpInfo);
        }
        if (helpScoreRadioBtn != null) {
            helpScoreRadioBtn.onStateChange += new UICheckbox.OnStateChange(ShowScoreHelpInfo);
        }
    }

    /// <summary>
    /// The lines are parented to this object, not to part2Plane, so deactivating the planes would
    /// not hide them; they are switched off here. showPart is left unchanged so closing help
    /// returns to the same part.
    /// </summary>
    void ShowHelpInfoPanel() {
        if (showPart == CurrentShowPart.PART2) {
            if (attLine != null) {
                attLine.active = false;
            }
            if (medLine != null) {
                medLine.active = false;
            }
        }
        helpPanel.SetActiveRecursively(true);

        // The histogram tab is selected by default, and planes 2–4 are deactivated directly.
        helpHistogramRadioBtn.isChecked = true;

        helpInfoPlane2.SetActiveRecursively(false);
        helpInfoPlane3.SetActiveRecursively(false);
        helpInfoPlane4.SetActiveRecursively(false);
        helpCurveRadioBtn.isChecked = false;
        helpScoreRadioBtn.isChecked = false;
        helpScoreRadioBtn.isChecked = false;
        commonPanel.SetActiveRecursively(false);
        part1Plane.SetActiveRecursively(false);
        part2Plane.SetActiveRecursively(false);
    }

    /// <summary>
    /// ShowPart2Plane turns the curves back on, while ShowPart1Plane keeps them hidden; the common
    /// panel is restored in both cases.
    /// </summary>
    void CloseHelpInfoPanel() {
        if (showPart == CurrentShowPart.PART2) {
            ShowPart2Plane();
        }
        else {
            ShowPart1Plane();
        }
        helpPanel.SetActiveRecursively(false);
        commonPanel.SetActiveRecursively(true);
    }

    /// <summary>
    /// Each help handler activates its plane and sets z to -1 to bring it in front, or deactivates
    /// it when its button is unchecked.
    /// </summary>
    void ShowHistogramHelpInfo(bool active) {
        if (active) {
            helpInfoPlane1.SetActiveRecursively(true);
            helpInfoPlane1.transform.localPosition = new Vector3(0, 0, -1);
        }
        else {
            helpInfoPlane1.SetActiveRecursively(false);
        }
    }

    void ShowCurveHelpInfo(bool active) {
        if (active) {
            helpInfoPlane2.SetActiveRecursively(true);
            helpInfoPlane2.transform.localPosition = new Vector3(0, 0, -1);
        }
        else {
            helpInfoPlane2.SetActiveRecursively(false);

        }
    }

    void ShowScoreHelpInfo(bool active) {
        if (active) {
            helpInfoPlane3.SetActiveRecursively(true);
            helpInfoPlane3.transform.localPosition = new Vector3(0, 0, -1);
        }
        else {
            helpInfoPlane3.SetActiveRecursively(false);

        }
    }

    void ShowEffHelpInfo(bool active) {
        if (active) {
            helpInfoPlane4.SetActiveRecursively(true);
            helpInfoPlane4.transform.localPosition = new Vector3(0, 0, -1);
        }
        else {
            helpInfoPlane4.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// result plane show the Att zone percent data info
    /// </summary>
    void ShowAttZonePercent() {
        showType = CurrentShowType.att;
        ShowZonePercent();
    }

    /// <summary>
    /// result plane show the Med zone percent data info
    /// </summary>
    void ShowMedZonePercent() {
        showType = CurrentShowType.med;
        ShowZonePercent();
    }


    /// <summary>
    /// Sets the histogram text for the current type, colours the bars red for att or blue for med,
    /// and restarts each bar from 0 toward its fraction over 1 s. It then turns the fractions into
    /// whole percentages that are adjusted to total exactly 100.
    /// </summary>
    void ShowZonePercent() {
        //set the direction
        string direction = string.Empty;
        if (showType == CurrentShowType.att) {
            if (histogramAnalyseAtt == -1) {
                direction = string.Empty;
            }
            else {
                direction = Localization.instance != null ? Localization.instance.Get("tgmResultPageHistogramAnalyse" + histogramAnalyseAtt) : string.Empty;
            }
        }
        else {
            if (histogramAnalyseMed == -1) {
                direction = string.Empty;
            }
            else {
                direction = Localization.instance != null ? Localization.instance.Get("tgmResultPageHistogramAnalyse" + histogramAnalyseMed) : string.Empty;
            }
        }
        histogramAnalyseLabel.text = direction;

        int[] realValues = new int[5];
        for (int i = 0; i < 5; i++) {
            if (showType == CurrentShowType.att) {
                zoneProgress[i].transform.FindChild("Foreground").GetComponent<UISlicedSprite>().spriteName = "ProgressbarRed";
            }
            else {
                zoneProgress[i].transform.FindChild("Foreground").GetComponent<UISlicedSprite>().spriteName = "ProgressbarBlue";
            }

            // A fraction from 0 to 1, or -1 for no data. The cast truncates, so 0.337 becomes 33.
            float currentPercent = showType == CurrentShowType.att ? GetAttZonePercentByIndex(i) : GetMedZonePercentByIndex(i);
            zoneProgress[i].sliderValue = 0;
            if (currentPercent != -1) {
                dynamicProgressBarControllers[i].Begin(0, currentPercent, 1f);
                realValues[i] = (int)(currentPercent * 100);
            }
            else if (currentPercent == -1) {
                realValues[i] = -1;
            }
        }

        //match the 100 %
        if (realValues[0] != -1) {
            int sum = realValues[0] + realValues[1] + realValues[2] + realValues[3] + realValues[4];
            int increase = 100 - sum;
            bool increaseDirection = increase > 0;
            int startIndex = 0;//修正起始的位置
            // Zero bars are skipped so a correction never creates a value from nothing or drives a
            // zero negative. The walk wraps after index 4, so every bar can take a correction.
            for (int i = 0; i < Mathf.Abs(increase); i++) {
                while (realValues[startIndex] == 0) {
                    startIndex += 1;
                    if (startIndex == 5) {
                        startIndex = 0;
                    }
                }

                if (increaseDirection) {
                    realValues[startIndex] += 1;
                }
                else {
                    realValues[startIndex] -= 1;
                }
                startIndex += 1;
                if (startIndex == 5) {
                    startIndex = 0;
                }
            }
            //display data
            for (int i = 0; i < 5; i++) {
                zoneValues[i].text = realValues[i] + "%";
            }
        }
        else if (realValues[0] == -1) {
            for (int i = 0; i < 5; i++) {
                zoneValues[i].text = string.Empty;
                dynamicProgressBarControllers[i].Stop();
            }
        }
    }

    /// <summary>
    /// show part 1 plane
    /// </summary>
    void ShowPart1Plane() {
        // Slides part 1 back to x 0 over 0.5 s and hides both curves.
        showPart = CurrentShowPart.PART1;
        part1Plane.SetActiveRecursively(true);
        part2Plane.SetActiveRecursively(false);
        if (attLine != null) {
            attLine.active = false;
        }
        if (medLine != null) {
            medLine.active = false;
        }
        TweenPosition.Begin(part1Plane.gameObject, 0.5f, new Vector3(0, part1Plane.transform.localPosition.y, part1Plane.transform.localPosition.z));
    }

    /// <summary>
    /// show part 2 plane and the Att curve and Med curve
    /// </summary>
    void ShowPart2Plane() {
        // Part 1 stays active but slides off to x -1000 over 0.25 s; part 2 is activated in place
        // with no tween.
        showPart = CurrentShowPart.PART2;
        part2Plane.SetActiveRecursively(true);
        if (attLine != null) {
            attLine.active = true;
        }
        if (medLine != null) {
            medLine.active = true;
        }
        TweenPosition.Begin(part1Plane.gameObject, 0.25f, new Vector3(-1000, part1Plane.transform.localPosition.y, part1Plane.transform.localPosition.z));
    }

    public void ClosePlane() {
        // Both lines are destroyed before this object. A scene object named VectorCam is removed
        // if present, and then the ThinkGearManager close delegate is called when it is set.
        showPart = CurrentShowPart.END;
        Vector.DestroyLine(ref attLine);
        Vector.DestroyLine(ref medLine);
        Destroy(gameObject);
        GameObject vectorCam = GameObject.Find("VectorCam");
        if (vectorCam != null) {
            Destroy(vectorCam);
        }
        if (ThinkGearManager.instance != null && ThinkGearManager.instance.delegateOfresultPanelClose != null) {
            ThinkGearManager.instance.delegateOfresultPanelClose();
        }
    }

    /// <summary>
    /// Maps bar index 0..4 to p0..p80. Any other index returns 0, which is not the -1 no-data
    /// marker.
    /// </summary>
    float GetAttZonePercentByIndex(int index) {
        switch (index) {
            case 0:
                return attZonePercent.p0;
            case 1:
                return attZonePercent.p20;
            case 2:
                return attZonePercent.p40;
            case 3:
                return attZonePercent.p60;
            case 4:
                return attZonePercent.p80;
            default:
                return 0;
        }
    }

    float GetMedZonePercentByIndex(int index) {
        switch (index) {
            case 0:
                return medZonePercent.p0;
            case 1:
                return medZonePercent.p20;
            case 2:
                return medZonePercent.p40;
            case 3:
                return medZonePercent.p60;
            case 4:
                return medZonePercent.p80;
            default:
                return 0;
        }
    }

    /// <summary>
    /// parse datas ,and get point from the datas
    /// </summary>
    /// <param name="macroLogDetails"></param>
    Vector3[] GetAttPointsFromLogData(List<MacroXp.MacroLogDetails> macroLogDetails) {
        List<Vector3> pointList = new List<Vector3>();
        int count = 0;
        foreach (var logData in macroLogDetails) {
            if (logData.mode == MacroXp.MacroXp_TYPE.AttMode) {
                count++;
            }
        }
        if (count == 0) {
            return null;
        }
        Camera cam = GameObject.Find("ThinkGearCamera").GetComponent<Camera>();
        Vector3 rightBottomPos = bottomRightPos.transform.position;
        Vector3 leftBottomPos = bottomLeftPos.transform.position;
        Vector3 leftTopPos = topLeftPos.transform.position;

        float xInterval = (rightBottomPos.x - leftBottomPos.x) / count;
        float yInterval = (leftTopPos.y - leftBottomPos.y) / 100f;

        count = 0;
        foreach (var logData in macroLogDetails) {
            if (logData.mode == MacroXp.MacroXp_TYPE.AttMode) {

                Vector3 point = new Vector3();
                point.x = leftBottomPos.x + xInterval * count;
                // With a y span of 4, an att value of 50 sits 0.04 × 50 = 2 units above the
                // bottom.
                point.y = leftBottomPos.y + yInterval * logData.att;
                point.z = bottomLeftPos.transform.position.z;

                pointList.Add(point);
                count++;
            }
        }
        Vector3[] points = new Vector3[pointList.Count];
        for (int i = 0; i < pointList.Count; i++) {
            points[i] = new Vector3(pointList[i].x, pointList[i].y, pointList[i].z);
        }
        return points;
    }
    /// <summary>
    /// parse datas ,and get point from the datas
    /// </summary>
    /// <param name="macroLogDetails"></param>
    Vector3[] GetMedPointsFromLogData(List<MacroXp.MacroLogDetails> macroLogDetails) {
        List<Vector3> pointList = new List<Vector3>();
        int count = 0;
        foreach (var logData in macroLogDetails) {
            if (logData.mode == MacroXp.MacroXp_TYPE.MedMode) {
                count++;
            }
        }
        if (count == 0) {
            return null;
        }
        Camera cam = GameObject.Find("ThinkGearCamera").GetComponent<Camera>();
        Vector3 rightBottomPos = bottomRightPos.transform.position;
        Vector3 leftBottomPos = bottomLeftPos.transform.position;
        Vector3 leftTopPos = topLeftPos.transform.position;

        float xInterval = (rightBottomPos.x - leftBottomPos.x) / count;
        float yInterval = (leftTopPos.y - leftBottomPos.y) / 100f;

        count = 0;
        foreach (var logData in macroLogDetails) {
            if (logData.mode == MacroXp.MacroXp_TYPE.MedMode) {
                Vector3 point = new Vector3();
                point.x = leftBottomPos.x + xInterval * count;
                point.y = leftBottomPos.y + yInterval * logData.med;
                point.z = bottomLeftPos.transform.position.z;
                pointList.Add(point);
                count++;
            }
        }
        Vector3[] points = new Vector3[pointList.Count];
        for (int i = 0; i < pointList.Count; i++) {
            points[i] = new Vector3(pointList[i].x, pointList[i].y, pointList[i].z);
        }
        return points;
    }

    /// <summary>
    /// Checks the first checkbox whose GameObject name equals the current language name, so those
    /// names must match the language names exactly.
    /// </summary>
    private void InitTheLanguageSelectionState() {
        if (Localization.instance != null && languages != null) {
            string curLanguage = Localization.instance.currentLanguage;
            if (languages != null) {
                for (int i = 0; i < languages.Length; i++) {
                    if (languages[i].name == curLanguage) {
                        languages[i].isChecked = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reacts only when a box becomes checked, and sets the language from the first checked box in
    /// array order.
    /// </summary>
    private void OnLanguageActivate(bool isChecked) {
        if (isChecked && languages != null) {
            for (int i = 0; i < languages.Length; i++) {
                if (languages[i].isChecked) {
                    if (Localization.instance != null) {
                        Localization.instance.currentLanguage = languages[i].name;
                    }
                    return;
                }
            }
        }
    }
}
