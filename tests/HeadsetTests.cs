// The headset manager prefab as the host joins it, on small reading files: connect, signal and
// wear, bars, blink, log, result page, EEG curve and the single-local scene. The plugin asks at
// 2 s, says "connected" on the next frame, then sends one line a second (from about 3.03 s).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Show = ThinkGearUIProgressBar.ShowType;
using static Play;

/// <summary>
/// Each test starts the single-local scene with Play.Start, gives headset1 (and headset2) one
/// space-separated reading per line, and moves simulated time forward with Play.Wait. The times
/// below are totals since Start.
/// </summary>
public class HeadsetTests
{
    /// <summary>
    /// The getter reads ThinkGearManager.instance on every use, so it follows whichever manager the
    /// current scene holds.
    /// </summary>
    static ThinkGearManager Tgm { get { return ThinkGearManager.instance; } }
    /// <summary>
    /// The logger is looked up again on every use instead of being kept, so each test sees the
    /// logger of its own scene.
    /// </summary>
    static HeadsetLogger Logger { get { return Object.FindObjectOfType<HeadsetLogger>(); } }
    /// <summary>
    /// Repeats one reading line count times, each ending in a newline. For example, Lines("0 50 50
    /// 0 0", 2) gives "0 50 50 0 0\n0 50 50 0 0\n".
    /// </summary>
    static string Lines(string line, int count) { return string.Concat(Enumerable.Repeat(line + "\n", count)); }

    [Fact]
    public void ConnectReadsEachLineAndADisconnectResetsAndAsksAgain()
    {
        // The asserts below show the field order: quality, attention, meditation, raw, blink, then
        // eight bands from delta to highGamma. The third line, "disconnected", arrives at about
        // 5.03 s.
        Play.Start("single-local", headset1: "0 70 40 15 3 1 2 3 4 5 6 7 8\n0 60 50 -20 0\ndisconnected\n0 55 45 5 0\n");
        var states = new List<bool>();
        Tgm.delegateTGMConnect += states.Add;
        // At 1.9 s the plugin has not yet been asked, so nothing is connected.
        Play.Wait(1.9f);
        Assert.False(Tgm.IsHeadsetConnected());
        // At 2.2 s the headset is connected, but no line has arrived yet, so quality still reads
        // 200.
        Play.Wait(0.3f);
        Assert.True(Tgm.IsHeadsetConnected());
        Assert.Equal(200, Tgm.GetWave_quality());
        // At 3.2 s the first line, received at about 3.03 s, has been applied.
        Play.Wait(1f);
        Assert.Equal(new[] { 0, 70, 40, 3 }, new[] { Tgm.GetWave_quality(), Tgm.GetAttention(), Tgm.GetMeditation(), (int)Tgm.GetBlink() });
        // This same data object is checked again after the next line arrives, so the raw value of
        // -20 shows it is updated in place.
        ThinkGearData data = Tgm.GetHeadsetData();
        Assert.Equal(new[] { 15f, 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { data.raw, data.delta, data.theta, data.lowAlpha, data.highAlpha, data.lowBeta, data.highBeta, data.lowGamma, data.highGamma });
        Play.Wait(1f);
        Assert.Equal(-20f, data.raw);
        // At 5.5 s the disconnect has raised false between two trues and reset the reading to
        // quality 200 with zero attention and meditation.
        Play.Wait(1.3f);
        Assert.Equal(new[] { true, false, true }, states);
        Assert.Equal(new[] { 200, 0, 0 }, new int[] { Tgm.GetWave_quality(), Tgm.GetAttention(), Tgm.GetMeditation() });
        // At 6.5 s, after the manager has asked again, the fourth line has been read.
        Play.Wait(1f);
        Assert.Equal(55, Tgm.GetAttention());
    }

    [Fact]
    public void DemoConnectsHeadsetOneAfterASecondAndTheGuiButtonsSetTheReading()
    {
        // Demo mode needs no reading file, and headset one reports connected by 1.1 s.
        Play.Start("single-local", demo: true);
        Play.Wait(1.1f);
        Assert.True(Tgm.IsHeadsetConnected());
        // The gui command sets both attention and meditation to its value and quality to 0.
        Play.Do("gui 70");
        Play.Wait(0.1f);
        Assert.Equal(new[] { 70, 70, 0 }, new int[] { Tgm.GetAttention(), Tgm.GetMeditation(), Tgm.GetWave_quality() });
    }

    [Fact]
    public void SignalFollowsQualityAndABadFitOpensTheWarningAndTheWearGuide()
    {
        // One good line arrives at about 3.03 s, then ten lines of quality 150 from 4.03 s to
        // 13.03 s, then a good line again at 14.03 s.
        Play.Start("single-local", headset1: "0 50 50 0 0\n" + Lines("150 0 0 0 0", 10) + "0 50 50 0 0\n");
        const string Signal = "Signal Right/Signal Sprite", Guide = "Horizontal version/Panel";
        Play.Wait(0.75f);
        string searching = Play.Get<UISprite>(Signal + "0").spriteName;
        // At 1.25 s the headset is still searching, yet sprite 0 has changed since 0.75 s, so the
        // searching icon animates before any connection.
        Play.Wait(0.5f);
        Assert.True(Active(Signal + "0"));
        Assert.NotEqual(searching, Play.Get<UISprite>(Signal + "0").spriteName);
        // At 3.8 s, quality 0 from the first line shows sprite 4 and hides the searching sprite.
        Play.Wait(2.55f);
        Assert.True(Active(Signal + "4"));
        Assert.False(Active(Signal + "0"));
        // At 5.0 s, quality 150 (received at 4.03 s) shows sprite 2.
        Play.Wait(1.2f);
        Assert.True(Active(Signal + "2"));
        // At 8.9 s five poor lines have come in and the warning is still hidden. At 10 s, after
        // six, the warning is open together with the shouzhi button.
        Play.Wait(3.9f);
        Assert.False(Active("WornIncorrect Panel"));
        Play.Wait(1.1f);
        Assert.True(Active("WornIncorrect Panel"));
        Assert.True(Active("shouzhi"));

        // Opening the guide hides the shouzhi button and starts on Page0. Next and Back then show
        // one page at a time.
        Play.Do("click shouzhi");
        Play.Wait(0.1f);
        Assert.True(Active(Guide + "/Page0"));
        Assert.False(Active("shouzhi"));
        Play.Do("click Guide Next");
        Play.Do("click Guide Next");
        Assert.True(Active(Guide + "/Page2"));
        Assert.False(Active(Guide + "/Page1"));
        Play.Do("click Guide Back");
        Assert.True(Active(Guide + "/Page1"));
        Assert.False(Active(Guide + "/Page2"));
        Play.Do("click Guide Next");
        Play.Do("click Guide Close");
        Assert.False(Active(Guide));
        // Closed on page 2 and reopened, it starts again on page 0 alone.
        Play.Wait(0.1f);
        Play.Do("click shouzhi");
        Assert.True(Active(Guide + "/Page0"));
        Play.Do("click Guide Next");
        Assert.True(Active(Guide + "/Page1") && !Active(Guide + "/Page2"));

        // At 15.2 s the good line from 14.03 s restores full signal and closes both the warning
        // and the button.
        Play.Wait(5f);
        Assert.True(Active(Signal + "4"));
        Assert.False(Active("WornIncorrect Panel"));
        Assert.False(Active("shouzhi"));
    }

    [Fact]
    public void TwoPlayerPairingStepsThroughItsHintsAndMapsPlayersToHeadsets()
    {
        // Headset2 sends three quality-200 lines (3.03 s to 5.03 s) before its good line at about
        // 6.03 s.
        Play.Start("single-local", twoPlayers: true, headset1: "0 70 40 0 0\n", headset2: Lines("200 0 0 0 0", 3) + "0 30 20 0 0\n");
        var steps = new List<int>();
        // The steps are sorted before the comparison, so only which steps were raised is checked,
        // not their order.
        Tgm.delegateTGMMappingStep += steps.Add;
        Play.Wait(2.2f);
        Assert.True(Tgm.IsHeadset2Connected());
        // Pressing connect while headset2 is already up goes straight to the second hint.
        Play.Do("click ConnectButton");
        Assert.True(Active("ThinkGear_Help_Hint_Setup2"));
        Assert.False(Active("ThinkGear_Help_Hint_Setup1"));
        // By 8.7 s pairing has finished and the hints are gone. Player 1 maps to headset 1 and
        // player 2 to headset 2, and each player's attention comes from its own headset.
        Play.Wait(6.5f);
        Assert.Equal(new[] { -1, 1, 2, 3 }, steps.OrderBy(step => step));
        Assert.False(Active("ThinkGear_Help_Hint_Setup3") || Active("ThinkGear_Help_Hint_Setup2"));
        Assert.Equal(new[] { 1, 2 }, new[] { (int)Tgm.PlayerDatas[1], (int)Tgm.PlayerDatas[2] });
        Assert.Equal(new[] { 70, 30 }, new int[] { Tgm.GetAttention(), Tgm.GetAttention2() });
    }

    [Fact]
    public void BarsEaseTowardTheReadingFadeByShowTypeAndTheMarkerLights()
    {
        // Attention 90 and meditation 20 arrive at about 3.03 s.
        Play.Start("single-local", headset1: "0 90 20 0 0\n");
        Play.Wait(4f);
        ThinkGearUIProgressBar bars = Tgm.thinkGearUI.HeadsetProgressBar;
        // Between 4 s and 5 s the attention bar moves 0.2 to 0.26 of its length, so it eases
        // toward 0.9 rather than jumping.
        float before = bars.GetAtt();
        Play.Wait(1f);
        Assert.InRange(bars.GetAtt() - before, 0.2f, 0.26f);
        // Showing ATT sets the foreground alphas at once, with no wait: attention opaque,
        // meditation hidden.
        ThinkGearManager.ShowPlayerProgressBar(Show.ATT);
        Assert.Equal(new[] { 1f, 0f }, new[] { bars.proBar_ATT.foreground.GetComponent<UISprite>().alpha, bars.proBar_MED.foreground.GetComponent<UISprite>().alpha });
        // The marker maps a bar value from 0 to 1 onto a local y from -100 to 100.
        var follow = bars.proBar_ATT.GetComponentInChildren<ThinkgearUIProgressBarFollow>();
        Assert.Equal(-100 + 200 * bars.GetAtt(), follow.transform.localPosition.y, 2);
        // While the bar is still below 0.9, the marker has no TweenColor.
        Assert.Null(follow.lighting.GetComponent<TweenColor>());
        // At 7.5 s the bars have settled at reading/100. The marker sits at -100 + 200 × 0.9 = 80,
        // and its light pulses with a ping-pong colour tween.
        Play.Wait(2.5f);
        Assert.Equal(0.9f, bars.GetAtt(), 3);
        Assert.Equal(0.2f, bars.GetMed(), 3);
        Assert.Equal(80, follow.transform.localPosition.y, 2);
        Assert.True(follow.lighting.enabled);
        Assert.Equal(UITweener.Style.PingPong, follow.lighting.GetComponent<TweenColor>().style);
        // Switching to MED swaps the alphas and turns the attention marker's light off. NULL then
        // hides meditation too.
        ThinkGearManager.ShowPlayerProgressBar(Show.MED);
        Play.Wait(0.1f);
        Assert.Equal(new[] { 0f, 1f }, new[] { bars.proBar_ATT.foreground.GetComponent<UISprite>().alpha, bars.proBar_MED.foreground.GetComponent<UISprite>().alpha });
        Assert.False(follow.lighting.enabled);
        ThinkGearManager.ShowPlayerProgressBar(Show.NULL);
        Assert.Equal(0f, bars.proBar_MED.foreground.GetComponent<UISprite>().alpha);
    }

    [Fact]
    public void BlinkFiresOnARawSpikeAfterTheBaselineAndStopClearsIt()
    {
        // Fourteen lines of raw 50 arrive from 3.03 s to 16.03 s, then a raw spike of 300 at about
        // 17.03 s, then raw 50 again.
        Play.Start("single-local", headset1: Lines("0 50 50 50 0", 14) + "0 50 50 300 0\n0 50 50 50 0\n");
        int blinks = 0;
        Tgm.delegateBlink += () => blinks++;
        Play.Wait(3.5f);
        // Detection starts at 3.5 s. Through 16.8 s only baseline raw values have arrived, and
        // nothing fires.
        Tgm.StartBlink();
        Play.Wait(13.3f);
        Assert.Equal(0, blinks);
        // At 17.3 s the spike has fired at least once.
        Play.Wait(0.5f);
        Assert.True(blinks > 0);
        // Detection is stopped and started again in the same frame. Up to 17.7 s no new line
        // arrives, and the spike already received does not fire again.
        Tgm.StopBlink();
        Tgm.StartBlink();
        int before = blinks;
        Play.Wait(0.4f);
        Assert.Equal(before, blinks);
    }

    [Fact]
    public void LogTakesASampleASecondWhileTheSignalIsGoodAndSavesLoadsAndDeletes()
    {
        // Good lines arrive from 3.03 s to 9.03 s, quality 200 from 10.03 s to 12.03 s, and a good
        // line again at 13.03 s.
        Play.Start("single-local", headset1: Lines("0 70 40 0 0", 7) + Lines("200 0 0 0 0", 3) + "0 70 40 0 0\n");
        var records = new List<int>();
        Play.Wait(3.5f);
        Logger.delegateRecord += (att, med, type) => records.Add(type);
        ThinkGearManager.SetCurrentMacroXP_TYPE(MacroXp.MacroXp_TYPE.AttMode);
        // No sample is taken at the start: 0.1 s later the log is still empty.
        ThinkGearManager.StartLog(1);
        Play.Wait(0.1f);
        int first = Logger.MacroLogDetails.Count;
        Assert.Equal(0, first);
        // By 6.1 s there are two samples, one a second.
        Play.Wait(2.5f);
        Assert.Equal(first + 2, Logger.MacroLogDetails.Count);
        // While paused from 6.1 s to 8.1 s nothing is added, and one second after resuming there
        // is one more sample.
        ThinkGearManager.PauseLog();
        Play.Wait(2f);
        Assert.Equal(first + 2, Logger.MacroLogDetails.Count);
        ThinkGearManager.ResumeLog();
        Play.Wait(1f);
        Assert.Equal(first + 3, Logger.MacroLogDetails.Count);
        // At 10.1 s the fourth sample is in. The poor lines from 10.03 s then stop sampling, so by
        // 13.1 s the count is unchanged.
        Play.Wait(1f);
        int logged = Logger.MacroLogDetails.Count;
        Assert.Equal(first + 4, logged);
        Play.Wait(3f);
        Assert.Equal(logged, Logger.MacroLogDetails.Count);
        // Each sample raised one record event with type 0, and every sample carries the AttMode
        // set before the start.
        ThinkGearManager.StopLog();
        Assert.Equal(Enumerable.Repeat(0, logged), records);
        Assert.All(Logger.MacroLogDetails, d => Assert.Equal(MacroXp.MacroXp_TYPE.AttMode, d.mode));

        // Saving writes kid.xml under UserFile/BrainData in the data folder.
        Assert.True(ThinkGearManager.SaveBrainData("kid"));
        string file = Path.Combine(Play.DataFolder, "UserFile/BrainData/kid.xml");
        Assert.True(File.Exists(file));
        // StartLog discards the earlier samples, so stopping at once leaves an empty log. Saving
        // that over the file and loading it back still succeeds, with no samples.
        ThinkGearManager.StartLog(1);
        ThinkGearManager.StopLog();
        Assert.Empty(Logger.MacroLogDetails);
        Assert.True(ThinkGearManager.SaveBrainData("kid"));
        Assert.True(ThinkGearManager.LoadBrainData("kid"));
        Assert.Empty(Logger.MacroLogDetails);
        // Once deleted, the file is gone and loading by that name fails.
        Assert.True(ThinkGearManager.DeleteBrainData("kid"));
        Assert.False(File.Exists(file));
        Assert.False(ThinkGearManager.LoadBrainData("kid"));
    }

    // A brain-data file as HeadsetLogger.Save writes it: (mode, att, med) samples.
    static void WriteSession(string name, params (string mode, float att, float med)[] points)
    {
        // Only whole numbers are passed here, so no decimal separator appears in the written
        // values.
        Play.Write("UserFile/BrainData/" + name + ".xml", "<BrainData>" + string.Concat(points.Select(p =>
            "<BrainPoint><att>" + p.att + "</att><med>" + p.med + "</med><mode>" + p.mode + "</mode></BrainPoint>")) + "</BrainData>");
    }

    [Fact]
    public void ResultPageShowsBandsTextsScoresCurvesHelpLanguageAndCloses()
    {
        Play.Start("single-local");
        // There are six AttMode samples: one in each of the four lower bands and two (85 and 86)
        // in the top band. The session also holds MedMode 40 and 80.
        WriteSession("s", ("AttMode", 10, 0), ("AttMode", 25, 0), ("AttMode", 45, 0), ("AttMode", 65, 0), ("AttMode", 85, 0),
            ("AttMode", 86, 0), ("MedMode", 0, 40), ("MedMode", 0, 80));
        bool closed = false;
        Play.Wait(0.1f);
        Tgm.delegateOfresultPanelClose += () => closed = true;
        Assert.True(ThinkGearManager.LoadBrainData("s"));
        ThinkGearManager.ShowMacroResult();
        Play.Wait(1.5f);
        // Each single sample is 1/6 ≈ 16.7%, yet the labels read 17, 17, 17, 16 and 33, which add
        // up to 100. The top band's slider holds 2/6 ≈ 0.33.
        Assert.Equal(new[] { "17%", "17%", "17%", "16%", "33%" }, Enumerable.Range(0, 5).Select(i => Play.Get<UILabel>("Zone" + i + "/Value").text));
        Assert.Equal(0.33f, Play.Get<UISlider>("Zone4/macroZonePercentProgress").sliderValue, 2);
        Localization loc = Localization.instance;
        // The fullest band, 4, picks the histogram text. The next assert checks that the key
        // resolves to a translation rather than to itself.
        Assert.Equal(loc.Get("tgmResultPageHistogramAnalyse4"), Play.Get<UILabel>("Label HistogramAnalyse").text);
        Assert.NotEqual("tgmResultPageHistogramAnalyse4", loc.Get("tgmResultPageHistogramAnalyse4"));
        // Both curves rise, which selects text 0: attention halves average 26.7 and then 78.7,
        // meditation goes from 40 to 80.
        Assert.Equal("ATT:" + loc.Get("tgmResultPageCurveAnalyse0") + " MED:" + loc.Get("tgmResultPageCurveAnalyse0"), Play.Get<UILabel>("Label CurveAnalyse").text);
        // The scores are the averages rounded: 316/6 ≈ 52.67 shows 53, and (40 + 80)/2 = 60.
        Assert.Equal(new[] { "53", "60" }, new[] { Play.Get<UILabel>("Label AttScore").text, Play.Get<UILabel>("Label MedScore").text });
        // On MED, 40 falls in band 2 and 80 in band 4, and the bars use the blue sprite.
        Play.Do("click Button MED");
        Assert.Equal(new[] { "0%", "0%", "50%", "0%", "50%" }, Enumerable.Range(0, 5).Select(i => Play.Get<UILabel>("Zone" + i + "/Value").text));
        Assert.Equal("ProgressbarBlue", Play.Get<UISprite>("Zone0/macroZonePercentProgress/Foreground").spriteName);

        Play.Do("click Button Part2");
        Assert.True(Active("Part2") && Active("attLine") && Active("medLine"));
        // Curve points lie between the BottomLeft and TopLeft anchors, with a reading of 100 at
        // the top, so step is one reading point in world units.
        float bottom = Play.Find("BottomLeft").transform.position.y, step = (Play.Find("TopLeft").transform.position.y - bottom) / 100;
        Vector3[] med = Play.Get<VectorLineObject>("medLine").line.points3;
        Assert.Equal(bottom + 40 * step, med[0].y, 2);
        Assert.Equal(bottom + 80 * step, med[1].y, 2);
        // Help hides the common page and the curves and opens on the histogram tab. Each tab shows
        // only its own help.
        Play.Do("click Button Help");
        Play.Wait(0.1f);
        Assert.True(Active("Help Histogram"));
        Assert.False(Active("Common") || Active("medLine") || Active("Help Curve"));
        Play.Do("click Tab Curve");
        Assert.True(Active("Help Curve"));
        Assert.False(Active("Help Histogram"));
        Play.Do("click Tab Eff");
        Assert.True(Active("Help Eff"));
        // Closing help restores the page as it was, including Part2 and its curve.
        Play.Do("click Button CloseHelp");
        Assert.True(Active("Common") && Active("Part2") && Active("medLine"));
        Assert.False(Active("Help"));
        Play.Do("click Button Part1");
        Assert.False(Active("Part2") || Active("attLine"));

        // Chinese is the checked language at the start, and clicking English switches the
        // localization.
        Assert.True(Play.Get<UICheckbox>("Languages/Chinese").isChecked);
        Play.Do("click Languages/English");
        Assert.Equal("English", loc.currentLanguage);
        // Closing raises the close event and destroys the page instance.
        Play.Do("click Button Close");
        Play.Wait(0.1f);
        Assert.True(closed);
        Assert.Null(GameObject.Find("MacroResult Panel(Clone)"));
    }

    [Fact]
    public void ResultPageGreysAModeWithoutSamplesAndIsNotShownWithoutASession()
    {
        Play.Start("single-local");
        Play.Wait(0.1f);
        // With no session loaded, the score is -1, there are no hexagon values, and
        // ShowMacroResult creates no page.
        Assert.Equal(-1, ThinkGearManager.GetMacroAttScore());
        Assert.Null(ThinkGearManager.GetMacroHexagonBase());
        ThinkGearManager.ShowMacroResult();
        Play.Wait(0.1f);
        Assert.Null(GameObject.Find("MacroResult Panel(Clone)"));

        // This session has AttMode samples only. Meditation has no samples, so its score shows
        // "--" and its button cannot be pressed, while 50 and 70 fill bands 2 and 3.
        WriteSession("a", ("AttMode", 50, 0), ("AttMode", 70, 0));
        ThinkGearManager.LoadBrainData("a");
        ThinkGearManager.ShowMacroResult();
        Play.Wait(0.2f);
        Assert.Equal("--", Play.Get<UILabel>("Label MedScore").text);
        Assert.False(Play.Get<BoxCollider>("Button MED").enabled);
        Assert.True(Play.Get<BoxCollider>("Button ATT").enabled);
        Assert.Equal(new[] { "0%", "0%", "50%", "50%", "0%" }, Enumerable.Range(0, 5).Select(i => Play.Get<UILabel>("Zone" + i + "/Value").text));
    }

    [Fact]
    public void EEGCurveScrollsTheRawReadingInAndATouchClosesIt()
    {
        // A single line of quality 10 and raw 500 arrives at about 3.03 s.
        Play.Start("single-local", headset1: "10 50 50 500 0\n");
        Play.Wait(3.5f);
        // Opening the EEG view at 3.5 s shows the detection panel with its base line and curve.
        Play.Do("click Button EEG");
        Assert.True(Active("Detection") && Active("zLine") && Active("line"));
        Play.Wait(1f);
        Assert.Equal("10", Play.Get<UILabel>("Signal Value").text);
        // The newest points sit at the height expected for the reading, while the oldest point is
        // still on the centre line, so the reading enters at the end of the curve.
        float center = Screen.height * 0.5f, top = center + 50f * (200f / 153600f) * Screen.height;
        Vector2[] points = Play.Get<VectorLineObject>("line").line.points2;
        Assert.Equal(top, points[points.Length - 1].y, 2);
        Assert.Equal(top, points[points.Length - 5].y, 2);
        Assert.Equal(center, points[0].y, 2);
        // Any touch closes all three.
        Play.Do("touch");
        Play.Wait(0.1f);
        Assert.False(Active("Detection") || Active("zLine") || Active("line"));
    }

    [Fact]
    public void SingleLocalLogsBothModesSavesOpensTheResultAndLoadsItAgain()
    {
        // Ten lines of attention 80 and meditation 30 arrive from about 3.03 s.
        Play.Start("single-local", headset1: Lines("0 80 30 0 0", 10));
        Play.Wait(3.5f);
        Assert.False(Active("Button Stop") || Active("Button Att"));
        // Start begins logging in AttMode and shows the attention bar, replacing Start with Stop
        // and the two mode buttons.
        Play.Do("click Button Start");
        Assert.Equal(MacroXp.MacroXp_TYPE.AttMode, Logger.GetMacroType());
        Assert.Equal(Show.ATT, Tgm.thinkGearUI.HeadsetProgressBar.CurrentShowType);
        Assert.True(Active("Button Stop") && Active("Button Att") && Active("Button Med"));
        Assert.False(Active("Button Start"));
        Play.Wait(2.5f);
        // At 6 s, Med switches both the logging mode and the bar shown.
        Play.Do("click Button Med");
        Assert.Equal(MacroXp.MacroXp_TYPE.MedMode, Logger.GetMacroType());
        Assert.Equal(Show.MED, Tgm.thinkGearUI.HeadsetProgressBar.CurrentShowType);
        Play.Wait(2.5f);
        // Stop at 8.5 s hides the bars, brings Start back and saves test_save_braindata.xml with
        // samples of both modes. The result page then opens with a meditation score.
        Play.Do("click Button Stop");
        Assert.Equal(Show.NULL, Tgm.thinkGearUI.HeadsetProgressBar.CurrentShowType);
        Assert.True(Active("Button Start"));
        string xml = File.ReadAllText(Path.Combine(Play.DataFolder, "UserFile/BrainData/test_save_braindata.xml"));
        Assert.Contains("AttMode", xml);
        Assert.Contains("MedMode", xml);
        Play.Wait(0.2f);
        Assert.NotEqual("--", Play.Get<UILabel>("Label MedScore").text);
        Play.Do("click Button Close");
        Play.Wait(0.1f);

        // With the log cleared, TestLoad fills it again from the saved file, one sample per
        // BrainPoint, and opens the result page under its position object.
        Logger.SetMacroLogDetails(null);
        Play.Do("click Button TestLoad");
        Play.Wait(0.2f);
        Assert.True(Active("MacroResult Panel Position/MacroResult Panel(Clone)"));
        Assert.Equal(xml.Split("<BrainPoint>").Length - 1, Logger.MacroLogDetails.Count);
        // The tutorial button creates a tutorial instance.
        Play.Do("click Button Tutorial");
        Assert.NotNull(GameObject.Find("tutorialDemo(Clone)"));
    }
}
