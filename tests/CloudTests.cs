// Classroom mode: the teacher's server scene and a pupil's client scene in this one process, each
// side on its own network peer, talking over loopback through the game's scripts.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

public class CloudTests
{
    // Clean readings (no poor signal): attention 80, meditation 40.
    const string Readings = "0 80 40 10 0\n";

    static NetworkPeer server, client;

    // The server scene, then the client scene on a peer of its own; the client's side stays current.
    static void StartBoth()
    {
        Play.Start("cloud-server", headset1: Readings);
        server = NetworkPeer.current;
        client = NetworkPeer.current = new NetworkPeer();
        Engine.Build(() => Scenes.Load("cloud-client"));
    }

    // The teacher presses "Start Serve"; answers the server's OnGUI lines.
    static string Serve()
    {
        NetworkPeer.current = server;
        Play.Do("gui Start Serve");
        Play.Wait(0.1f);
        string gui = Play.Do("gui");
        NetworkPeer.current = client;
        return gui;
    }

    static void Connect(string name)
    {
        Play.Do("type CloudClient/InputName " + name);
        Play.Do("type CloudClient/InputIP 127.0.0.1");
        Play.Do("click CloudClient/Connect");
    }

    // Steps frames, in real time, until the calls from the other side have come.
    static void Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            Engine.Step(1f / 30f);
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void ServerListsPupilsShowsTheirReadingsScoresAndResultsAndDropsLeavers()
    {
        StartBoth();
        Assert.Contains("label Local IP/port: 127.0.0.1/25001", Serve());
        Connect("Tom");
        Until(() => Engine.FindAny("a0") != null);
        GameObject row = Play.Find("a0");
        var item = row.GetComponent<ThinkgearCloudServerUserItem>();
        Until(() => item.labelName.text == "Tom" && Active("CloudClient/Start"));

        // A second pupil of the same name gets a number; after leaving, a newcomer of that name gets it again.
        NetworkPeer.current = new NetworkPeer();
        Engine.Build(() => Scenes.Load("cloud-client"));
        var pupil2 = (ThinkgearCloudClient)Object.FindObjectsOfType(typeof(ThinkgearCloudClient)).Last();
        for (int visit = 0; visit < 2; visit++)
        {
            pupil2.inputName.text = "Tom";
            pupil2.inputCloudIP.text = "127.0.0.1";
            if (visit == 0) Commands.Click(pupil2.buttonConnect); else Network.Connect("127.0.0.1", 25001);
            Until(() => Engine.FindAny("a1") != null && Play.Get<UILabel>("a1/Name").text == "Tom1");
            Network.Disconnect();
            Until(() => Engine.FindAny("a1") == null);
        }
        // It comes back and ends with attention 10, meditation 90.
        Network.Connect("127.0.0.1", 25001);
        Until(() => Engine.FindAny("a1") != null);
        GameObject row2 = Play.Find("a1");
        pupil2.networkView.RPC("ClientStopLog", RPCMode.Server, 1, 10, 90);
        Until(() => row2.name == "10");
        NetworkPeer.current = client;

        // Start while the bar rises, the headset's readings having come.
        Play.Wait(3.5f);
        Play.Do("click CloudClient/Start");
        Until(() => item.sliderAtt.sliderValue > 0.3f && item.sliderMed.sliderValue > 0.2f);
        Assert.True(item.sliderAtt.gameObject.activeSelf && !item.buttonResult.activeSelf && !item.rootOfScore.activeSelf);
        Play.Do("click CloudClient/Med");
        Play.Wait(4);
        Play.Do("click CloudClient/End");
        Until(() => item.rootOfScore.activeSelf);
        Assert.True(item.buttonResult.activeSelf && !item.sliderAtt.gameObject.activeSelf);
        Assert.Equal(item.attscore.text, row.name);
        Assert.NotEqual(item.attscore.text, item.medscore.text);

        // Each sort lays the rows out again in the order of its scores.
        Play.Do("click CloudServer/SortMed");
        Assert.Equal(item.medscore.text, row.name);
        Assert.True(row.transform.localPosition.y > row2.transform.localPosition.y);
        Play.Do("click CloudServer/SortAtt");
        Assert.True(row.transform.localPosition.y < row2.transform.localPosition.y);

        // The server recorded every sample of the pupil's session, so its result page gives the pupil's own scores.
        var own = HeadsetLogger.instance.MacroLogDetails.Select(d => d.att + "/" + d.med).ToArray();
        Commands.Click(item.buttonResult);
        Play.Wait(0.5f);
        Assert.Equal(own, HeadsetLogger.instance.MacroLogDetails.Select(d => d.att + "/" + d.med));
        var result = (MacroResultController)Object.FindObjectOfType(typeof(MacroResultController));
        Assert.Equal(item.attscore.text + item.medscore.text, result.attScoreText.text + result.medScoreText.text);

        Network.Disconnect();
        Until(() => !row);
    }

    [Fact]
    public void ClientConnectsLogsAndSendsItsSessionAndUnlocksWhenTheServerGoes()
    {
        StartBoth();
        Connect("Ann");
        Assert.Equal("Connecting....", Play.Get<UILabel>("CloudClient/ConnectState").text);
        Until(() => Active("CloudClient/Connect"));
        Assert.Equal("", Play.Get<UILabel>("CloudClient/ConnectState").text);

        Serve();
        Play.Do("click CloudClient/Connect");
        Until(() => Active("CloudClient/Start"));
        Assert.False(Play.Find("CloudClient/InputName").collider.enabled);
        var item = Play.Get<ThinkgearCloudServerUserItem>("a0");
        Assert.Equal("Ann", item.labelName.text);

        Play.Do("click CloudClient/Start");
        Assert.Equal(ThinkGearUIProgressBar.ShowType.ATT, ThinkGearManager.instance.thinkGearUI.HeadsetProgressBar.CurrentShowType);
        Assert.Equal(MacroXp.MacroXp_TYPE.AttMode, HeadsetLogger.instance.GetMacroType());
        Assert.True(Active("CloudClient/End") && !Active("CloudClient/Start"));
        Until(() => item.sliderAtt.sliderValue > 0.3f);
        Play.Do("click CloudClient/Med");
        Assert.Equal(MacroXp.MacroXp_TYPE.MedMode, HeadsetLogger.instance.GetMacroType());
        Play.Wait(3);
        Play.Do("click CloudClient/End");
        Until(() => item.rootOfScore.activeSelf);
        var details = HeadsetLogger.instance.MacroLogDetails;
        Assert.Equal(MacroXp.CountAttScore(details) + " " + MacroXp.CountMedScore(details), item.attscore.text + " " + item.medscore.text);
        Assert.True(Active("CloudClient/Result") && Active("CloudClient/Start"));
        Play.Do("click CloudClient/Result");
        Play.Wait(0.5f);
        Assert.NotNull(Object.FindObjectOfType(typeof(MacroResultController)));

        NetworkPeer.current = server;
        Network.Disconnect();
        NetworkPeer.current = client;
        Until(() => Play.Find("CloudClient/InputName").collider.enabled);
        Assert.True(Active("CloudClient/Connect"));
        Assert.False(Active("CloudClient/Start"));
    }
}
