// The parents' area as the host joins it: profiles, session scores, trend, time limits behind a
// code, the time-out tip, advice and the ranking by age (against the ranking server stand-in).
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play;

public class ParentsTests
{
    static string Text(string path) { return Play.Get<UILabel>(path).text; }
    static string Sprite(string path) { return Play.Get<UISprite>(path).spriteName; }
    static string Get(string key) { return Localization.instance.Get(key); }
    /// <summary>
    /// Each call reads the file through a new ParentConfig, so it sees what is on disk at that
    /// moment; the id is empty for single-value nodes.
    /// </summary>
    static string Config(string node, string id = "") { return new ParentConfig().GetXMLTxt(node, id); }

    static void WriteConfig(bool single, string current, string users, string isSwitch = "false", string play = "", string rest = "")
    {
        // Users are given as "name=age" pairs joined by commas, and "Tom=" gives an empty age; an
        // entry without '=' throws, because Split('=')[1] does not exist.
        string profiles = string.Concat(users.Split(',').Select(u => "<User id=\"" + u.Split('=')[0] + "\">" + u.Split('=')[1] + "</User>"));
        // currentNum is always 1, and playTime and restTime stay empty unless the time-limit test
        // passes them in.
        Play.Write("UserFile/ParentConfig.xml", "<ParentConfig><singlePlayer>" + (single ? "true" : "false") + "</singlePlayer><currentNum>1</currentNum><currentUser>"
            + current + "</currentUser><isSwitch>" + isSwitch + "</isSwitch><playTime>" + play + "</playTime><restTime>" + rest + "</restTime>" + profiles + "</ParentConfig>");
    }

    // A player file with the six hexagon values 61..66 and one day (2024-3-1, 3-2, ...) per att/med pair.
    static void WriteDays(string user, params int[] attMed)
    {
        var xml = new StringBuilder("<PlayerData><attEff>61</attEff><medEff>62</medEff><attMax>63</attMax><medMax>64</medMax><attSpeed>65</attSpeed><medSpeed>66</medSpeed>");
        // attMed must have an even length, or attMed[i + 1] throws. Pair k becomes day k + 1, so
        // (30,70),(44,65) are stored as March 1 and 2.
        for (int i = 0; i < attMed.Length; i += 2)
            xml.Append("<date><Year>2024</Year><Mouth>3</Mouth><Day>" + (i / 2 + 1) + "</Day><AttValue>" + attMed[i] + "</AttValue><MedValue>" + attMed[i + 1] + "</MedValue></date>");
        // Passing no pairs still writes the hexagon values with no days, which the no-data cases
        // use.
        Play.Write("UserFile/ParentData" + user + ".xml", xml + "</PlayerData>");
    }

    static ParentXMLControl.PlayerData.PlayerDataXML_Parent Scores(string user)
    {
        var data = new ParentXMLControl.PlayerData();
        // The test fails here if the file does not load, rather than returning empty data.
        Assert.True(data.LoadPlayer("ParentData" + user));
        return data.GetData();
    }

    // The main scene makes the headset manager (with ParentManager) after half a second.
    static void Open()
    {
        // At 1/30 s per frame, 0.7 s is about 21 frames, which covers the half-second delay before
        // the manager exists.
        Play.Wait(0.7f);
        Play.Do("click ButtonParents");
        Play.Wait(0.1f);
    }

    static void Code(string digits)
    {
        // Only digit characters map to keypad buttons, such as "1" to PanelPassword/Button1.
        foreach (char c in digits) Play.Do("click PanelPassword/Button" + c);
        Play.Wait(0.1f);
    }

    [Fact]
    public void ProfilesAgePromptListSelectDeleteAndBack()
    {
        Play.Start("main");
        Open();
        // With no config file yet, opening the parents' area is expected to create one in
        // single-player mode and ask for an age.
        Assert.Equal("true", Config("singlePlayer"));
        Assert.True(Active("PanelCAge"));
        Assert.False(Active("btExitCAge"));
        // A non-numeric age is rejected, and the prompt stays open.
        Play.Do("type InputAge seven");
        Play.Do("click PanelCAge/ButtonOK");
        Assert.True(Active("PanelCAge"));
        Play.Do("type InputAge 7");
        Play.Do("click PanelCAge/ButtonOK");
        Assert.False(Active("PanelCAge"));
        Assert.Equal("7", Config("User", "User1"));

        // With several profiles and the current child's age empty, the age set shows the filled list.
        Play.Start("main");
        // Play.Start gives a fresh data folder, so this file replaces the earlier run's profile
        // before the area is opened.
        WriteConfig(false, "Tom", "Tom=,Ann=9");
        Open();
        Play.Do("type InputAge 6");
        Play.Do("click PanelCAge/ButtonOK");
        Assert.Equal("Tom", Text("lbCurrentUser"));
        // Grid labels read name then age for each row, with Tom's new age 6 filled in.
        Assert.Equal(new[] { "Tom", "6", "Ann", "9" }, Play.Find("PanelUser/Grid").GetComponentsInChildren<UILabel>().Select(l => l.text));
        Play.Do("click PanelUser/Grid/UserRow(Clone)/btDelete");
        Play.Wait(0.1f);
        // After the delete, only Ann is left in the file and in the grid.
        Assert.Equal(new[] { "Ann", "9" }, new ParentConfig().GetNodeId());
        Assert.Equal(1, Play.Find("PanelUser/Grid").transform.childCount);
        // Clicking the remaining row makes Ann current and closes the list.
        Play.Do("click PanelUser/Grid/UserRow(Clone)");
        Assert.Equal("Ann", Config("currentUser"));
        Assert.False(Active("PanelUser"));

        Play.Do("click ButtonMenu3");
        // The first Back returns from the advice page to the home panel, and the second closes the
        // parents' camera.
        Play.Do("click CameraParent/ButtonBack");
        Assert.True(Active("PanelHome"));
        Play.Do("click CameraParent/ButtonBack");
        Assert.False(Active("CameraParent"));
    }

    [Fact]
    public void SessionScoresAddTodayAverageTheSameDayKeepTenDaysAndTheHexagon()
    {
        Play.Start("main");
        WriteConfig(true, "User1", "User1=7,User2=8,User3=9");
        // With 20 values, User1 already has 10 days, March 1 to 10.
        WriteDays("User1", Enumerable.Range(1, 20).ToArray());
        WriteDays("User2", 20, 20);
        Play.Wait(0.7f);
        // The first two numbers are the attention and meditation scores for today, and the last
        // four with them make the hexagon.
        Play.Do("send ThinkGearManager WriteIntoXML 60 40 70 50 80 30");
        Play.Do("send ThinkGearManager WriteIntoXML 41 21 75 55 85 35");
        var scores = Scores("User1");
        // The 10 old days plus today make 11, so the oldest is dropped and the list starts at day
        // 2.
        Assert.Equal(10, scores.date.Length);
        Assert.Equal("2", scores.date[0].day);
        ParentTrend today = scores.date[9];
        Assert.Equal(DateTime.Now.Day.ToString(), today.day);
        // Two sessions on the same day are averaged and truncated: (60+41)/2 = 50.5 gives 50, and
        // (40+21)/2 = 30.5 gives 30.
        Assert.Equal(new[] { 50, 30 }, new[] { today.attValue, today.medValue });
        // The hexagon takes the latest session whole, not an average.
        Assert.Equal(new[] { 41, 21, 75, 55, 85, 35 }, new[] { scores.attEff, scores.medEff, scores.attMax, scores.medMax, scores.attSpeed, scores.medSpeed });

        // Another child's file gets only its own days.
        new ParentConfig().UpdateXML("currentUser", "User2", "");
        Play.Do("send ThinkGearManager WriteIntoXML 90 90 1 2 3 4");
        // User2's single stored day (20) is kept, and today (90) is appended.
        Assert.Equal(new[] { 20, 90 }, Scores("User2").date.Select(d => d.attValue));

        // A child with no file yet gets one with its first scores.
        new ParentConfig().UpdateXML("currentUser", "User3", "");
        Play.Do("send ThinkGearManager WriteIntoXML 70 30 1 2 3 4");
        Assert.Equal(new[] { 70 }, Scores("User3").date.Select(d => d.attValue));
    }

    [Fact]
    public void TrendDrawsSegmentsLabelsArrowBubbleAndHexagon()
    {
        Play.Start("main");
        WriteConfig(true, "User1", "User1=7");
        WriteDays("User1", 30, 70, 44, 65, 50, 30);
        Open();
        Play.Do("click ButtonMenu1");
        // Three days give three points joined by two segments.
        Assert.Equal(2, Play.Find("PlaneLines").transform.childCount);
        Assert.Equal(new[] { "30", "39", "40" }, new[] { Text("Point0/Label"), Text("Point1/Label"), Text("Point2/Label") });
        // The date label is the year, a newline, then month/day.
        Assert.Equal("2024\n3/3", Text("Point2/LabelDate"));
        Assert.False(Active("Point3"));
        // Attention rises over the days (30, 44, 50), so the arrow points up.
        Assert.Equal("up1", Sprite("bgTrendArrow"));
        Assert.Equal(Get("parentTrendAtt"), Text("lbTrendTitle"));
        // The label must hold the localized text, not the bare key.
        Assert.NotEqual("parentTrendLabel02", Text("lbTrendState"));
        Assert.Equal(Get("parentTrendLabel02"), Text("lbTrendState"));

        Play.Do("click Point1");
        Assert.True(Active("Point1/Label"));
        // Only the clicked point shows its label and a highlighted sprite.
        Assert.Equal("dayuandian1", Sprite("Point1/bgPoint"));
        Assert.False(Active("Point0/Label"));

        Play.Do("click PanelChangeAtt/ButtonMed");
        Play.Wait(0.1f);
        Assert.Equal(2, Play.Find("PlaneLines").transform.childCount);
        // Meditation falls (70, 65, 30), so the arrow turns down.
        Assert.Equal("down2", Sprite("bgTrendArrow"));
        Assert.Equal(Get("parentTrendLabel03"), Text("lbTrendState"));
        // After the switch, the segment object keeps its zAttLine name.
        Assert.Equal(new Color(0.41960785f, 0.8352941f, 0.88235295f), Play.Get<VectorLineObject>("PlaneLines/zAttLine").line.color);

        Play.Do("click ButtonHexagon");
        Assert.False(Active("PanelDraw"));
        // The label order maps lb1 to attEff (61), lb2 to attSpeed (65), lb3 to medMax (64), lb4
        // to medEff (62), lb5 to medSpeed (66) and lb6 to attMax (63).
        Assert.Equal(new[] { "61", "65", "64", "62", "66", "63" }, Enumerable.Range(1, 6).Select(i => Text("lb" + i)));
        // The slider takes the score over 100, so 61 gives 0.61.
        Assert.Equal(0.61f, Play.Get<UISlider>("point1").sliderValue, 3);
    }

    [Fact]
    public void TrendOfOneDayKeepsTheModeTitleAndNoDataShowsTheTip()
    {
        Play.Start("main");
        WriteConfig(true, "User1", "User1=7");
        WriteDays("User1", 30, 70);
        Open();
        Play.Do("click ButtonMenu1");
        Play.Do("click PanelChangeAtt/ButtonMed");
        // A single day still sets the arrow and the meditation title.
        Assert.Equal("down2", Sprite("bgTrendArrow"));
        Assert.Equal(Get("parentTrendMed"), Text("lbTrendTitle"));

        // The file now has no days, and going back and reopening the trend reloads it.
        WriteDays("User1");
        Play.Do("click CameraParent/ButtonBack");
        Play.Do("click ButtonMenu1");
        Assert.True(Active("PanelErrorData"));
        Assert.False(Active("PanelDraw"));

        // The hexagon of a child with no scores keeps the tip and logs no error.
        TextWriter console = Console.Out, log = new StringWriter();
        // Console output is captured so the test can check that no exception text was logged.
        Console.SetOut(log);
        Play.Do("click ButtonHexagon");
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.True(Active("PanelErrorData"));
    }

    [Fact]
    public void CodeGuardsTheSwitchSlidersSavingAndAgeChange()
    {
        Play.Start("main");
        WriteConfig(true, "User1", "User1=7");
        Open();
        Play.Do("click ButtonMenu2");
        // Until the time limit is switched on, the lock button does not react.
        Assert.False(Play.Get<BoxCollider>("ButtonLock").enabled);
        Play.Do("click ButtonSwitch");
        Play.Wait(0.1f);
        Assert.Equal(Get("parentTimePassSet"), Text("lbToolTip"));
        // Setting a code for the first time needs two matching entries, and a mismatch ("1235")
        // asks again from the start.
        Code("1234");
        Code("1235");
        Assert.Equal(Get("parentTimePassReset"), Text("lbToolTip"));
        Code("1234");
        Code("1234");
        // The code panel is destroyed once both entries match.
        Assert.Null(GameObject.Find("ParentPanelPass(Clone)"));
        Assert.Equal("on", Sprite("ButtonSwitch/Switch"));
        Assert.True(Play.Get<BoxCollider>("SliderTime").enabled);

        Play.Do("slide SliderTime 0.5");
        Play.Do("slide SliderRest 0");
        Play.Do("click ButtonLock");
        // Half of the time slider is stored as 30 minutes, and the rest slider at 0 as 1 minute.
        Assert.Equal(new[] { "true", "30", "1" }, new[] { Config("isSwitch"), Config("playTime"), Config("restTime") });
        // Locking sets the end of play time about 30 minutes ahead.
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("parent_restDate")) - DateTime.Now).TotalMinutes, 29, 30);
        Assert.False(Play.Get<BoxCollider>("SliderTime").enabled);

        Play.Do("click ButtonLock");
        Play.Wait(0.1f);
        Code("9999");
        Assert.Equal(Get("parentTimePassError"), Text("lbToolTip"));
        // ButtonX removes only the last digit, so "12" becomes "1".
        Code("12");
        Play.Do("click PanelPassword/ButtonX");
        Assert.Equal("1", Text("lbPass"));
        // ButtonSpace closes the panel without unlocking.
        Play.Do("click PanelPassword/ButtonSpace");
        Play.Wait(0.1f);
        Assert.Null(GameObject.Find("ParentPanelPass(Clone)"));
        Play.Do("click ButtonLock");
        Play.Wait(0.1f);
        Code("1234");
        Assert.True(Play.Get<BoxCollider>("SliderTime").enabled);

        // Switching the limit off also asks for the code.
        Play.Do("click ButtonSwitch");
        Play.Wait(0.1f);
        Code("1234");
        Assert.Equal("off", Sprite("ButtonSwitch/Switch"));
        Assert.Equal("false", Config("isSwitch"));

        // After the code, the age prompt can be left through its exit button and names the current
        // child.
        Play.Do("click ButtonChangeAge");
        Play.Wait(0.1f);
        Code("1234");
        Assert.True(Active("btExitCAge"));
        Assert.Equal("User1", Text("PanelCAge/lbUser"));
        Play.Do("type InputAge 9");
        Play.Do("click PanelCAge/ButtonOK");
        Assert.Equal("9", Config("User", "User1"));
    }

    [Fact]
    public void TimeOutTipUnlocksWithTheCodeClosesAfterRestAndExits()
    {
        Play.Start("main");
        // The limit is on, with 20 minutes of play and 5 of rest, and the code is stored in
        // advance.
        WriteConfig(true, "User1", "User1=7", "true", "20", "5");
        PlayerPrefs.SetString("parent_firstPass", "1234");
        PlayerPrefs.SetString("parent_secondPass", "1234");
        // restEnd goes to parent_gameDate and playEnd to parent_restDate.
        void Deadlines(int restEnd, int playEnd)
        {
            PlayerPrefs.SetString("parent_gameDate", DateTime.Now.AddMinutes(restEnd).ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerPrefs.SetString("parent_restDate", DateTime.Now.AddMinutes(playEnd).ToString("yyyy-MM-dd HH:mm:ss"));
        }
        // Play ended a minute ago and rest has 4 minutes left, so the time-out tip is expected at
        // start.
        Deadlines(4, -1);
        // 0.8 s lets the start-up delay pass before the time check.
        Play.Wait(0.8f);
        Assert.True(Active("ParentPanelPass(Clone)/PanelUnlock"));
        Assert.False(Active("ParentPanelPass(Clone)/PanelPassword"));
        Play.Do("click PanelUnlock/ButtonUnlock");
        Play.Wait(0.1f);
        Code("1234");
        Assert.Null(GameObject.Find("ParentPanelPass(Clone)"));
        // Unlocking restarts a full 20-minute play period.
        Assert.InRange((DateTime.Parse(PlayerPrefs.GetString("parent_restDate")) - DateTime.Now).TotalMinutes, 19, 20);

        Deadlines(4, -1);
        Play.Do("send ThinkGearManager StartTimeMonitor");
        Play.Wait(0.1f);
        Assert.NotNull(GameObject.Find("ParentPanelPass(Clone)"));
        // Rest has now ended as well, so a new check closes the tip.
        Deadlines(-1, -6);
        Play.Do("send ThinkGearManager StartTimeMonitor");
        Play.Wait(0.1f);
        Assert.Null(GameObject.Find("ParentPanelPass(Clone)"));

        Deadlines(4, -1);
        Play.Do("send ThinkGearManager StartTimeMonitor");
        Play.Wait(0.1f);
        Play.Do("click PanelUnlock/ButtonUnlock");
        // Exit from the tip requests quitting and leaves no click event stored.
        Play.Do("click PanelUnlock/ButtonExit");
        Assert.Equal("", PlayerPrefs.GetString("parent_event_click"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AdviceFollowsTheBandOfTheLargerAverage()
    {
        Play.Start("main");
        WriteConfig(true, "User1", "User1=7");
        // Attention averages 50 and meditation 80, so the larger value, 80, falls in the top band.
        WriteDays("User1", 40, 70, 60, 90);
        Open();
        Play.Do("click ButtonMenu3");
        Assert.Equal("xiaolian1", Sprite("PanelTop/Face"));
        Assert.Equal("非常优秀", Text("LabelTop1"));
        Assert.Contains("饮食", Text("LabelBottom"));

        PlayerPrefs.SetString("Language", "English");
        // Attention averages 15 and meditation 19.5, so the larger value is in the lowest band;
        // the texts now come in English.
        WriteDays("User1", 10, 25, 20, 14);
        Play.Do("click CameraParent/ButtonBack");
        Play.Do("click ButtonMenu3");
        Assert.Equal("xiaolian3", Sprite("PanelTop/Face"));
        Assert.Equal("BELOW AVERAGE", Text("LabelTop1"));
    }

    static string RankingData()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "examples", "ParentData"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "examples", "ParentData");
    }

    // Opens the ranking page and lets the download finish in real time.
    static void OpenRanking()
    {
        // The menu buttons live on the home panel, so the page is left first if needed.
        if (!Active("PanelHome")) Play.Do("click CameraParent/ButtonBack");
        Play.Do("click ButtonMenu4");
        // The loop polls for up to about 10 s: Thread.Sleep lets the real download progress, and
        // Wait steps frames so the page can react.
        for (int i = 0; i < 200 && Active("TipDataLoading"); i++)
        {
            Thread.Sleep(50);
            Play.Wait(0.05f);
        }
        Play.Wait(0.1f);
    }

    [Fact]
    public void RankingStacksTheAgeGroupMarksTheChildAndShowsTheTips()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // A listener on port 0 gets a free port, and stopping it releases the port for the server.
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The proxy is saved here so the finally block can restore it.
        string proxy = Environment.GetEnvironmentVariable("http_proxy");
        var stop = new CancellationTokenSource();
        Task server = ParentDataServer.Program.Run(RankingData(), port, stop.Token);
        try
        {
            // Requests go through this proxy to the local server.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            Play.Start("main");
            // Age 4 puts the child in an age group the server has data for.
            WriteConfig(true, "User1", "User1=4");
            WriteDays("User1", 40, 70, 60, 90);
            Open();
            OpenRanking();
            Assert.True(Active("PyramidPlane"));
            Assert.Equal("56%", Text("LabelPercent"));
            Assert.Equal(Get("parentRankTitle0"), Text("LabelTitle"));
            Assert.Equal(0.75f, Play.Find("PyramidPlane/Plane2").transform.localScale.z, 3);
            Assert.Equal("attPlane2", Play.Find("PyramidPlane/Plane2").renderer.material.mainTexture.name);
            Assert.Equal(18.75f, Play.Get<VectorLineObject>("ParentLine/zAttLine1").line.points3[0].y, 2);

            Play.Do("click PanelMenu4/ButtonMed");
            Play.Wait(0.1f);
            Assert.Equal("95%", Text("LabelPercent"));
            Assert.Equal("dian2", Sprite("Dian"));
            // Reopening redraws the lines rather than adding to them, so there are still two.
            OpenRanking();
            Assert.Equal(2, Play.Find("ParentLine").transform.childCount);
            Play.Do("click PanelMenu4/ButtonAtt");
            WriteDays("User1", 40, 0);
            OpenRanking();
            Play.Do("click PanelMenu4/ButtonMed");
            Play.Wait(0.1f);
            // A meditation value of 0 changes the child's mark.
            Assert.Equal("dian", Sprite("Dian"));
            Assert.Equal("attPlane2", Play.Find("PyramidPlane/Plane2").renderer.material.mainTexture.name);

            WriteConfig(true, "User1", "User1=15");
            OpenRanking();
            // Age 15 falls outside the groups, so the age tip replaces the pyramid.
            Assert.True(Active("TipAge"));
            Assert.False(Active("PyramidPlane"));

            WriteConfig(true, "User1", "User1=4");
            WriteDays("User1");
            OpenRanking();
            Assert.True(Active("PanelErrorData"));

            WriteDays("User1", 40, 70);
            // With the server stopped, the download fails and the network tip shows.
            stop.Cancel();
            server.Wait();
            OpenRanking();
            Assert.True(Active("TipNet"));
        }
        finally
        {
            // Cancelling again here also stops the server when an assertion fails first, and the
            // proxy is restored either way.
            stop.Cancel();
            Environment.SetEnvironmentVariable("http_proxy", proxy);
        }
    }
}
