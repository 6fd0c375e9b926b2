// The main scene as the host joins it: start, home page, map and level select, handbook, swipe
// tutorial, loading tip and UI scale.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Play;

public class MainSceneTests
{
    /// <summary>
    /// These are the names of the map-select and handbook instances created in the main scene.
    /// </summary>
    const string Map = "UIMain_SelectMap(Clone)";
    const string Book = "UIMain_Handbook(Clone)";

    // The same player starts the game again (same data folder).
    static void Restart()
    {
        Engine.Reset();
        Scenes.Start("main");
    }

    [Fact]
    public void StartWritesTheNewPlayerShowsTheTutorialAndBuildsThePages()
    {
        Play.Start("main");
        // A new player's file holds three maps and 24 levels in all.
        string xml = File.ReadAllText(Path.Combine(Play.DataFolder, "UserFile/PLAYER.xml"));
        Assert.Equal(3, xml.Split("<MapData>").Length - 1);
        Assert.Equal(24, xml.Split("<levels>").Length - 1);
        Assert.True(Active("tutorialDemo(Clone)"));

        // At 0.4 s the home page is not built yet. By 0.6 s the headset manager exists and the
        // logo starts 500 above its place, sliding down to 0 by 2.6 s.
        Play.Wait(0.4f);
        Assert.Null(GameObject.Find("UIMain_HomePage(Clone)"));
        Play.Wait(0.2f);
        Assert.True(ThinkGearManager.instance != null);
        Assert.Equal(500, Play.Find("Sprite (Bmg_Logo)").transform.localPosition.y, 0);
        Play.Wait(2);
        Assert.Equal(0, Play.Find("Sprite (Bmg_Logo)").transform.localPosition.y, 0);
        Assert.False(Active(Map));
        Assert.False(Active(Book));

        // Next dismisses the tutorial, and a restart with the same data does not show it again.
        Play.Do("click Next");
        Restart();
        Assert.Null(Engine.FindAny("tutorialDemo(Clone)"));
    }

    [Fact]
    public void HomePageOptionsSwitchesAndQuit()
    {
        Play.Start("main");
        // The options panel slides out to x 80 within 0.6 s and back to -255, swapping the two
        // buttons.
        Play.Wait(2.5f);
        Play.Do("click ButtonPopup");
        Play.Wait(0.6f);
        Assert.Equal(80, Play.Find("Options").transform.localPosition.x, 0);
        Assert.True(Active("ButtonPopback"));
        Assert.False(Active("ButtonPopup"));
        Play.Do("click ButtonPopback");
        Play.Wait(0.6f);
        Assert.Equal(-255, Play.Find("Options").transform.localPosition.x, 0);

        // Music is on for a new player. Each checkbox click turns its setting off and stores the
        // change.
        Assert.Equal(1, PlayerPrefs.GetInt("isMusicOpened"));
        Play.Do("click CheckboxMusic");
        Play.Do("click CheckboxEffect");
        Play.Do("click CheckboxEnglish");
        Assert.Equal(0, PlayerPrefs.GetInt("isMusicOpened"));
        Assert.Equal(0, Play.Get<AudioManager>("AudioManager").volume);
        Assert.Equal(0, PlayerPrefs.GetInt("isButtonEffectOpened"));
        Assert.Equal(0, NGUITools.soundVolume);
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
        // The English table is used at once.
        Assert.Equal("Attack", Localization.instance.Get("mtdTowerAttack"));

        // Here Quit only sets the engine's quit flag.
        Play.Do("click ButtonQuit");
        Assert.True(Engine.QuitRequested);
        // soundVolume is static, so it is set back for later tests.
        NGUITools.soundVolume = 1;
    }

    [Fact]
    public void MapsAndLevelsFollowTheSaveFileAndALevelTapLoadsIt()
    {
        Play.Start("main");
        // Unlocks level 1 of map 0 with two gold stars in the save, then restarts so the scene
        // reads the change.
        var save = new XMLCreator.PlayerData();
        save.LoadPlayer("PLAYER");
        save.GetData().maps[0].levels[1].isLocked = false;
        save.GetData().maps[0].levels[1].numGold = 2;
        save.SavePlayer("PLAYER");
        Restart();
        Play.Wait(2.5f);

        // Opening the map select disables the home page camera.
        Play.Do("click ButtonStartGame");
        Assert.True(Active(Map));
        Assert.False(Play.Get<Camera>("Camera_homepage").enabled);
        // Tapping map 2 leaves the map panel up, while map 0 opens its levels.
        Play.Do("click MapGrid/2");
        Assert.True(Active("MapPanel"));
        Play.Do("click MapGrid/0");
        Play.Wait(0.1f);
        Assert.Equal("mapBg0", Play.Get<UITexture>("MapBg").mainTexture.name);
        // Level 1 shows as unlocked with two of three gold stars, and level 7 stays locked.
        Assert.Equal("Bmg_Unlock", Play.Get<UISprite>("LevelGrid/1/Bmg").spriteName);
        Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => Play.Get<UISprite>("LevelGrid/1/StarGold" + i).enabled));
        Assert.Equal("Bmg_Lock", Play.Get<UISprite>("LevelGrid/7/Bmg").spriteName);
        var item = Play.Get<GameMainSelectLevelItem>("LevelGrid/7");
        // SetState with false shows both name labels. The item is then set back to locked, and a
        // tap on a locked level loads nothing.
        item.SetState(7, false, 0, 0, 0);
        Assert.True(item.labelName.enabled && item.labelNameShade.enabled);
        item.SetState(7, true, 0, 0, 0);
        Play.Do("click LevelGrid/7");
        Assert.Null(Engine.FindAny("loading(Clone)"));

        // The first Back destroys the level grid and returns to the map panel. The second closes
        // the map select and re-enables the home camera.
        Play.Do("click " + Map + "/ButtonBack");
        Play.Wait(0.1f);
        Assert.Null(Engine.FindAny("LevelGrid/0"));
        Assert.True(Active("MapPanel"));
        Play.Do("click " + Map + "/ButtonBack");
        Assert.False(Active(Map));
        Assert.True(Play.Get<Camera>("Camera_homepage").enabled);

        Play.Do("click ButtonStartGame");
        Play.Do("click MapGrid/0");
        Play.Wait(0.1f);
        // A tap on an unlocked level stores map 0 and level 1, shows the loading screen, and loads
        // Game01 within 0.1 s.
        Play.Do("click LevelGrid/1");
        Assert.Equal(0, GameInnerController.currentIndexOfMap);
        Assert.Equal(1, GameInnerController.currentIndexOfLevel);
        Assert.True(Active("loading(Clone)"));
        Play.Wait(0.1f);
        Assert.Equal("Game01", Application.loadedLevelName);
    }

    [Fact]
    public void HandbookShowsTheDefaultTowerThenTheTappedOneAndStepsBack()
    {
        Play.Start("main");
        Play.Wait(2.5f);
        Play.Do("click ButtonHandbook");
        // Opening the handbook enables its own camera, and Zhiku opens the detail card on the
        // default tower.
        Assert.True(Play.Get<Camera>(Book + "/Camera").enabled);
        Play.Do("click Zhiku");
        Play.Wait(0.1f);
        Assert.Equal("闪电控", Play.Get<UILabel>("DetailRoot/Name").text);
        Assert.Equal("Bmg_Hb_SDK", Play.Get<UITexture>("DetailRoot/Picture").mainTexture.name);
        Assert.Equal("zhuanzhu", Play.Get<UISprite>("DetailRoot/Type").spriteName);

        // The handbook of a reloaded scene shows the default card again.
        Application.LoadLevel("Main");
        Play.Wait(2.7f);
        Play.Do("click ButtonHandbook");
        Play.Do("click Zhiku");
        Play.Wait(0.1f);
        Assert.Equal("闪电控", Play.Get<UILabel>("DetailRoot/Name").text);

        // Tapping MM replaces the name, skill, attack title and type sprite, and lights three of
        // five attack stars.
        Play.Do("click Items/MM");
        Assert.Equal("妙妙棠", Play.Get<UILabel>("DetailRoot/Name").text);
        Assert.StartsWith("放松塔", Play.Get<UILabel>("DetailRoot/Skill").text);
        Assert.Equal("减速效果", Play.Get<UILabel>("TitleAttack").text);
        Assert.Equal("fangsong", Play.Get<UISprite>("DetailRoot/Type").spriteName);
        Assert.Equal(3, Enumerable.Range(0, 5).Count(i => Play.Get<UISprite>("AttackStar" + i).enabled));

        // Back first steps from the detail card to the titles, then closes the handbook and its
        // camera.
        Play.Do("click " + Book + "/ButtonBack");
        Assert.False(Active("DetailRoot"));
        Assert.True(Active("TitleRoot"));
        Play.Do("click " + Book + "/ButtonBack");
        Assert.False(Active(Book));
        Assert.False(Play.Get<Camera>(Book + "/Camera").enabled);
    }

    [Fact]
    public void SwipeTutorialEasesToTheChosenPageAndNextClosesIt()
    {
        Play.Start("main");
        Play.Wait(0.1f);
        UIScrollBar bar = Play.Get<UIScrollBar>("tutorialDemo(Clone)/ScrollBar");
        // A drag of -600 checks page 1 at once, and the bar eases to 0.5 within half a second. A
        // drag of 150 back returns to page 0.
        Play.Do("drag TouchPanel -600 0");
        Assert.True(Play.Get<UICheckbox>("Checkbox1").isChecked);
        Assert.False(Play.Get<UICheckbox>("Checkbox0").isChecked);
        Play.Wait(0.5f);
        Assert.Equal(0.5f, bar.scrollValue);

        Play.Do("drag TouchPanel 150 0");
        Play.Wait(0.5f);
        Assert.Equal(0f, bar.scrollValue);
        Assert.True(Play.Get<UICheckbox>("Checkbox0").isChecked);

        // Next destroys the tutorial and stores 1 in parent_isshow_tutorial.
        Play.Do("click Next");
        Play.Wait(0.1f);
        Assert.Null(Engine.FindAny("tutorialDemo(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("parent_isshow_tutorial"));
    }

    [Fact]
    public void LoadingTipIsInTheStoredLanguage()
    {
        // Each pass starts main again, sets the language, sends OnLevelGo 0 0 and steps one frame
        // of 1/30 s.
        foreach (bool english in new[] { false, true })
        {
            Play.Start("main");
            Play.Wait(2.5f);
            if (english) Play.Do("click CheckboxEnglish");
            Play.Do("send GameMainSenceUI OnLevelGo 0 0");
            UILabel tip = Play.Get<UILabel>("loading(Clone)/Tip");
            Engine.Step(1f / 30f);
            Assert.NotEmpty(tip.text);
            // English means every character is below U+2E80, where the CJK blocks begin. The
            // Chinese tip holds at least one character at or above it.
            Assert.Equal(english, tip.text.All(c => c < 0x2E80));
        }
    }

    [Fact]
    public void UiRootHeightFollowsTheScreenAspect()
    {
        Play.Start("main");
        Play.Wait(0.1f);
        UIRoot root = Play.Get<UIRoot>("UI Root (2D)");
        // The height keeps the aspect of a 1280 width. For a 1024 × 768 screen, floor(1280 × 768 /
        // 1024) = 960, and the manual, minimum and maximum heights all match it.
        int height = Mathf.FloorToInt(1280f * Screen.height / Screen.width);
        Assert.Equal(new[] { height, height, height }, new[] { root.manualHeight, root.minimumHeight, root.maximumHeight });
    }
}
