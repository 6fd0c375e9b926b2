// The game scene as the host joins it (charging, tutorials, tower card, victory), the small
// behaviours tried on objects of one's own, and DrateRioController's settings file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class GameSceneTests
{
    // Attention 80 and meditation 20, one reading a second.
    static readonly string Focused = string.Concat(Enumerable.Repeat("0 80 20 0 0\n", 60));

    [Fact]
    public void ChargingFillsTheSliderAndAddsAResourceUntilGameOver()
    {
        Play.Start("game", headset1: Focused);
        Play.Wait(0.1f);
        Play.Do("click GameTowerIcon0");
        // The arrow's height is 305.6454 per unit of progress, offset by -156.8444, so half
        // progress gives 152.82 - 156.84 = -4.02; the comparison is rounded to one decimal place.
        Assert.Equal(0.5f * 305.6454f - 156.8444f, Play.Find("PowerArrow").transform.localPosition.y, 1);
        Assert.True(Active("PowerArrow"));
        Play.Wait(0.1f);
        Assert.True(Play.Get<UISprite>("GameTowerIcon0/Highlight").enabled);
        Assert.True(Active("GameTowerIcon0/PowerSlider"));
        Assert.Equal("SDKDisable", Play.Get<UISprite>("GameTowerIcon0/Icon").spriteName);

        // Seven seconds of attention 80 must leave the slider partly filled, between 0.05 and
        // 0.95, so the resource has not arrived yet.
        Play.Wait(7);
        float filling = Play.Get<UISlider>("GameTowerIcon0/PowerSlider").sliderValue;
        Assert.InRange(filling, 0.05f, 0.95f);
        // The particle collector follows the headset's attention progress on the same scale as the
        // power arrow.
        Assert.Equal(ThinkGearManager.instance.GetProgressAtt() * 305.6454f - 156.8444f, Play.Find("GameTowerIcon0/ParticleCollector").transform.localPosition.y, 1);
        Assert.Equal("0", Play.Get<UILabel>("GameTowerIcon0/LabelResource").text);
        // The wait assumes a full charge takes five seconds, plus half a second of margin: a
        // slider at 0.4 leaves 0.6 × 5 + 0.5 = 3.5 seconds before the resource shows.
        Play.Wait(5.5f - filling * 5);
        Assert.Equal("1", Play.Get<UILabel>("GameTowerIcon0/LabelResource").text);
        Assert.Equal("SDK", Play.Get<UISprite>("GameTowerIcon0/Icon").spriteName);

        // MM charges from meditation (20 here): no resource; SDK's slider stops and hides.
        Play.Do("click GameTowerIcon1");
        // Six seconds is longer than a full charge, so a zero resource and an empty slider mean
        // meditation 20 never charged MM.
        Play.Wait(6);
        Assert.False(Active("GameTowerIcon0/PowerSlider"));
        Assert.Equal("0", Play.Get<UILabel>("GameTowerIcon1/LabelResource").text);
        Assert.Equal(0, Play.Get<UISlider>("GameTowerIcon1/PowerSlider").sliderValue);
        // Resources are listed by tower in icon order, and only SDK's first charge counted.
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, GameControl.GetAllResourceVal());

        // False sends a lost game, which must hide the arrow and every one of the five tower
        // icons.
        Play.Do("send GameControl GameOver false");
        Assert.False(Active("PowerArrow"));
        Assert.All(Enumerable.Range(0, 5), i => Assert.False(Active("GameTowerIcon" + i)));
    }

    [Fact]
    public void Tutorial00StepsFollowPowerModelResourceHelpAndSpendThenStartsTheGame()
    {
        Play.Start("game", headset1: Focused);
        Play.Wait(0.1f);
        // A tip that is only partly visible at 0.1 seconds and fully visible by 0.6 seconds shows
        // that it fades in.
        Assert.InRange(Play.Get<UILabel>("Step1/Tip").alpha, 0.01f, 0.9f);
        Play.Wait(0.5f);
        Assert.Equal(1, Play.Get<UILabel>("Step1/Tip").alpha);
        Play.Do("click ButtonHelp");

        Play.Do("click GameTowerIcon0");
        Assert.False(Active("Step1"));
        Play.Wait(0.6f);
        Assert.True(Active("Step2"));
        // This polls in half-second steps for at most 20 seconds until SDK's first resource
        // arrives, then allows 3.1 seconds for step two to give way to step five.
        for (int i = 0; i < 40 && GameControl.GetAllResourceVal()[0] == 0; i++) Play.Wait(0.5f);
        Play.Wait(3.1f);
        Assert.False(Active("Step2"));
        Assert.True(Active("Step5"));
        Assert.False(Active("Step3"));

        Play.Do("click ButtonHelp");
        Assert.False(Active("Step5"));
        Play.Wait(1.1f);
        Assert.True(Active("Step3"));
        // While step three shows, the TouchBlock collider is expected to be on.
        Assert.True(Play.Get<MeshCollider>("TouchBlock").enabled);

        Play.Do("click Platform");
        Assert.False(Active("Step3"));
        Play.Wait(1.1f);
        Assert.True(Active("Step4"));
        Play.Wait(5);
        // About five seconds after step four, the tutorial object is gone but the game stays Idle;
        // it turns Started about 3.1 seconds later.
        Assert.Null(Engine.FindAny("GameTutorial00"));
        Assert.Equal(_GameState.Idle, GameControl.gameState);
        Play.Wait(3.1f);
        Assert.Equal(_GameState.Started, GameControl.gameState);
    }

    [Fact]
    public void Tutorial04IgnoresTapsForThreeSecondsThenStartsTheGameAndTheTipGoes()
    {
        Play.Start("game01");
        // The second level has no opening tutorial; the tap at one second opens GameTutorial04
        // instead.
        Assert.Null(Engine.FindAny("GameTutorial00"));
        Play.Wait(1);
        Play.Do("click TouchGame");
        Assert.NotNull(Engine.FindAny("GameTutorial04"));
        // The second tap comes at 3.1 seconds, just past the three seconds in which taps are
        // ignored, so this one closes the tutorial.
        Play.Wait(2.1f);
        Play.Do("click TouchGame");
        Play.Wait(0.1f);
        Assert.Null(Engine.FindAny("GameTutorial04"));

        Play.Wait(15);
        Assert.Equal(_GameState.Started, GameControl.gameState);
        // LabelReady still shows once the game has started and is gone 1.1 seconds later.
        Assert.NotNull(Engine.FindAny("LabelReady"));
        Play.Wait(1.1f);
        Assert.Null(Engine.FindAny("LabelReady"));
    }

    [Fact]
    public void TowerCardShowsTheLevelsTower()
    {
        Play.Start("game01");
        Play.Wait(0.1f);
        // The level's tower has three of its five attack pips lit.
        Assert.Equal(new[] { true, true, true, false, false },
            Enumerable.Range(0, 5).Select(i => Play.Get<UISprite>("GameNewTower/Attack" + i).enabled));
        Assert.Equal("fangsong", Play.Get<UISprite>("GameNewTower/Mode").spriteName);
        Assert.Equal("Bmg_Hb_MM", Play.Get<UITexture>("GameNewTower/Picture").mainTexture.name);
        Assert.Equal(Localization.instance.Get("mtdTowerNameMM"), Play.Get<UILabel>("GameNewTower/Name").text);
        // A Skill text that differs from its key shows the localization lookup found an entry.
        Assert.NotEqual("mtdTowerInfoMM", Play.Get<UILabel>("GameNewTower/Skill").text);
    }

    [Fact]
    public void VictoryTurnsThreePagesThenReturnsToMain()
    {
        Play.Start("game");
        Play.Wait(0.1f);
        Assert.False(Play.Find("GameWinLast").activeSelf);
        // True sends a victory: each ButtonNext turns one page, and the press after the third page
        // loads Main.
        Play.Do("send GameControl GameOver true");
        Play.Wait(0.1f);
        UITexture page = Play.Get<UITexture>("GameWinLast/Page");
        Assert.Equal("win01", page.mainTexture.name);
        Play.Do("click ButtonNext");
        Assert.Equal("win02", page.mainTexture.name);
        Play.Do("click ButtonNext");
        Assert.Equal("win03", page.mainTexture.name);
        Play.Do("click ButtonNext");
        Play.Wait(0.1f);
        Assert.Equal("Main", Engine.LoadedLevel);
        Assert.Null(Engine.FindAny("GameWinLast"));
        Assert.NotNull(Engine.FindAny("GameMainSenceUI"));
    }

    /// <summary>
    /// The method is itself named Console, so inside the class the type must be written
    /// System.Console; the finally restores the previous writer even when run throws, so later
    /// output is not lost in this StringWriter.
    /// </summary>
    static string Console(Action run)
    {
        TextWriter before = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        try { run(); }
        finally { System.Console.SetOut(before); }
        return output.ToString();
    }

    [Fact]
    public void RotationsFollowTheClock()
    {
        Play.Start("empty");
        Play.Do("add Spinner ConstantRot");
        Play.Do("set Spinner ConstantRot.rotateSpeed 10");
        Play.Do("add Wheel TimeCountRotation");
        Play.Do("set Wheel TimeCountRotation.timeC 45");
        new GameObject("Base").transform.eulerAngles = new Vector3(0, 40, 0);
        Play.Do("add Base/Locked ConstantRot");
        Play.Do("set Base/Locked ConstantRot.lockY true");
        Play.Wait(2);
        // The expected angle assumes ConstantRot starts at 30 degrees and turns by minus
        // rotateSpeed each second: with Time.time near 2, that gives 30 - 20 = 10 degrees.
        Assert.Equal(30 - 10 * Time.time, Play.Find("Spinner").transform.localEulerAngles.x, 1);
        // The wheel turns timeC degrees a second about z: near 2 seconds that is 90 degrees.
        Assert.Equal(45 * Time.time, Play.Find("Wheel").transform.localEulerAngles.z, 1);
        // Base is turned 40 degrees about y, and with lockY set the child's local y angle must
        // stay at 0.
        Assert.Equal(0, Play.Find("Base/Locked").transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void TexturesScrollAndCycle()
    {
        Play.Start("empty");
        Play.Do("add Water MeshRenderer");
        Play.Do("add Water ScrollingUVs");
        Play.Do("set Water ScrollingUVs.uvAnimationRate 0.5,0");
        Play.Do("set Water ScrollingUVs.canMoveTime 1");
        Play.Do("add Seq MeshRenderer");
        Play.Do("add Seq XuLie");
        Play.Do("set Seq XuLie.framesKO f0,f1,f2,f3");
        Play.Do("set Seq XuLie.framesPerSecond 2");
        Play.Wait(1.9f);
        // Scrolling begins only after canMoveTime, so at Time.time near 1.9 the offset is 0.5 ×
        // 0.9 = 0.45.
        Assert.Equal(0.5f * (Time.time - 1), Play.Find("Water").renderer.material.mainTextureOffset.x, 1);
        // At two frames a second over four frames, the index is (int)(time × 2) mod 4: at 1.9
        // seconds that gives 3.8, hence f3.
        Assert.Equal("f" + (int)(Time.time * 2 % 4), Play.Find("Seq").renderer.material.mainTexture.name);
    }

    [Theory]
    [InlineData("CFX_AutoDestructShuriken", 0.9f, 1.7f)]
    [InlineData("PaopaoFX", 2.9f, 3.2f)]
    public void EffectsDestroyThemselvesAfterTheirTime(string behaviour, float stillThere, float gone)
    {
        Play.Start("empty");
        Play.Do("add Fx " + behaviour);
        // Each case gives a time at which the effect must still exist and a later one by which it
        // must have destroyed its object.
        Play.Wait(stillThere);
        Assert.NotNull(Engine.FindAny("Fx"));
        Play.Wait(gone - stillThere);
        Assert.Null(Engine.FindAny("Fx"));
    }

    [Fact]
    public void VersionLabelTimeCounterStoreLinkAndEffectTester()
    {
        Play.Start("empty");
        foreach (string c in new[] { "add Version VersionLabel", "add Counter ThinkgearTimeCounter", "add Store AntopenAppstore",
                     "add Effect ParticleEmitter", "add Tester NGTest", "set Tester NGTest.prefabEffect Effect" })
            Play.Do(c);
        Play.Wait(2.55f);
        Assert.Contains("label TDTK version2.1 Demo by J.Doe", Play.Do("gui"));
        // The counter's text is checked after the 2.55 seconds waited since the scene started.
        Assert.Equal("00:02:05", Play.Do("send Counter toString").Trim());
        Assert.Contains("OpenURL http://www.vendor.example/", Console(() => Play.Do("send Store OpenAppstore")));
        // A pressed OnGUI control only answers true on a later frame, so the test steps a frame
        // before looking for the tester's clone of the effect.
        Play.Do("gui show");
        Play.Wait(0.1f);
        Assert.NotNull(Engine.FindAny("Effect(Clone)"));
    }

    static string Field(DrateRioController c, string name)
    {
        // Reads a private instance field by reflection; a wrong name makes GetField give null, and
        // the test then fails with an exception.
        return typeof(DrateRioController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c).ToString();
    }

    [Fact]
    public void DrateRioSettingsAreWrittenOnFirstRunAndReadAfter()
    {
        Play.Start("game");
        Play.Wait(0.1f);
        // The first run must write this settings file into the data folder, holding a GameID and a
        // login address.
        string file = Path.Combine(Play.DataFolder, "Config/DrateRioSetting.xml");
        Assert.Contains("<GameID>00000000-0000-0000-0000-000000000000</GameID>", File.ReadAllText(file));
        Assert.Contains("GameLogin.aspx</LoginURL>", File.ReadAllText(file));

        // The GameID and log address in the file are changed, then the scene is reloaded so the
        // controller reads the edited file.
        File.WriteAllText(file, File.ReadAllText(file).Replace("00000000-0000-0000-0000-000000000000", "5c1f7a2e-8d4b-4e6a-9b3c-2f0e71d4a6b9")
            .Replace("http://203.0.113.10:94/GameLog.aspx", "http://127.0.0.1:8094/GameLog.aspx"));
        Engine.Reset();
        Host.Scenes.Start("game");
        Play.Wait(0.1f);
        DrateRioController controller = Play.Get<DrateRioController>("ThinkGearManager");
        Assert.Equal("5c1f7a2e-8d4b-4e6a-9b3c-2f0e71d4a6b9", Field(controller, "uGameId"));
        Assert.Equal("http://127.0.0.1:8094/GameLog.aspx", Field(controller, "gameLogURL"));
        // The login address was left as written, so it must keep the value from the first run.
        Assert.Equal("http://203.0.113.10:94/GameLogin.aspx", Field(controller, "gameLoginURL"));
    }
}
