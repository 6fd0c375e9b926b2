// The headset manager prefab that every scene shares (Resources "ThinkgearManager"): the object
// named ThinkGearManager with the headset manager, the brain-data logger and what it requires, the
// parents' manager, and under it the headset bar UI, the DrateRio login objects, the wear guide,
// the EEG curve, the result panel's anchor and camera; and the result panel prefab it opens.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The prefab; everything sits under the manager object, so a second copy that removes its
        // manager (ThinkGearManager.Awake) takes all of its own parts with it.
        static partial void ManagerPrefabs()
        {
            Kit.Prefab("ThinkgearManager", root =>
            {
                GameObject go = Kit.Obj("ThinkGearManager", root);
                ThinkGearManager manager = go.AddComponent<ThinkGearManager>();
                manager.isDemo = Demo;
                manager.myGameType = TwoPlayers ? ThinkGearManager.GameMode.Multiplayer : ThinkGearManager.GameMode.SinglePlayer;
                go.AddComponent<HeadsetLogger>();
                DrateRioController drateRio = go.GetComponent<DrateRioController>();
                drateRio.gameId = "5c1f7a2e-8d4b-4e6a-9b3c-2f0e71d4a6b8";
                drateRio.isUseXML = true;
                ParentManagerSetup(go.AddComponent<ParentManager>());
                DrateRioObjects(go);
                manager.thinkGearUI = HeadsetBar(go, manager);
                WearGuide(go);
                EEGCurve(go);
                Kit.Obj("MacroResult Panel Position", go);
                Kit.Add<Camera>("ThinkGearCamera", go);
                manager.macroResultPrefab = ResultPanelPrefab();
            });
        }

        // The DrateRio login objects DrateRioController.Start looks up (and removes).
        static void DrateRioObjects(GameObject parent)
        {
            GameObject login = Kit.Obj("DrateRioLogin Panel", parent);
            Kit.Add<UIInput>("Input Name", login);
            Kit.Add<UIInput>("Input Password", login);
            Kit.Checkbox("Checkbox Remember", login, null, null);
            Kit.Obj("Button Login", login);
            Kit.Label("Label Logined Name", Kit.Obj("DrateRioLogined Panel", parent));
            Kit.Label("Draterio LoginLabel Warnning", parent);
            Kit.Label("Label", Kit.Obj("Button DrateRio", parent), "NET");
            Kit.Label("DrateRio Connectting State", parent);
        }

        // The headset bar: both signal icons and bar pairs (right for player 1, left for player 2),
        // the connect button and pairing panel with its hints, and the worn-incorrect warning.
        static ThinkGearUI HeadsetBar(GameObject parent, ThinkGearManager manager)
        {
            ThinkGearUI ui = Kit.Add<ThinkGearUI>("ThinkGearUI", parent);
            GameObject go = ui.gameObject;
            ui.thinkGearManager = manager;
            ui.signalStateRight = HeadsetSignal("Signal Right", go);
            ui.signalStateLeft = HeadsetSignal("Signal Left", go);
            ui.progressBarRight = HeadsetBars("ProgressBar Right", go);
            ui.progressBarLeft = HeadsetBars("ProgressBar Left", go);
            ui.ConnectButton = Kit.Button("ConnectButton", go, go, "ShowThinkGearConnectHelpHint");
            GameObject mapping = ui.ThinkGear_Help_MappingPanel = Kit.Obj("ThinkGear_Help_MappingPanel", go);
            mapping.transform.localScale = Vector3.zero;
            ui.ThinkGear_Help_Hint_BG = Kit.Sprite("ThinkGear_Help_Hint_BG", mapping, "HintBackground").gameObject;
            ui.ThinkGear_Help_Hint_Setup1 = Kit.Label("ThinkGear_Help_Hint_Setup1", mapping, "请打开两个脑电耳机，等待连接").gameObject;
            ui.ThinkGear_Help_Hint_Setup2 = Kit.Label("ThinkGear_Help_Hint_Setup2", mapping, "玩家1：请戴好耳机，等信号满格").gameObject;
            ui.ThinkGear_Help_Hint_Setup3 = Kit.Label("ThinkGear_Help_Hint_Setup3", mapping, "玩家2：请戴好耳机，等信号满格").gameObject;
            ui.ThinkGear_Help_Hint_CloseButton = Kit.Button("ThinkGear_Help_Hint_CloseButton", mapping, go, "CloseThinkGearConnectHelpHint");
            ui.tsOfWornIncorrect = Kit.Sprite("WornIncorrect Sign", go, "WornIncorrect").gameObject;
            ui.wornIncorrectPanel = Kit.Obj("WornIncorrect Panel", go);
            return ui;
        }

        // A signal icon: the five signal sprites and the sprites it cycles while searching.
        static ThinkGearUISignalController HeadsetSignal(string name, GameObject parent)
        {
            ThinkGearUISignalController signal = Kit.Add<ThinkGearUISignalController>(name, parent);
            for (int i = 0; i < 5; i++) Kit.Sprite("Signal Sprite" + i, signal.gameObject, "Signal" + i);
            signal.dynamicSignla0SpriteNames = new[] { "Signal0", "Signal0a", "Signal0b" };
            signal.headsetStateLabel = Kit.Label("Label State", signal.gameObject);
            return signal;
        }

        // One player's attention and meditation bars.
        static ThinkGearUIProgressBar HeadsetBars(string name, GameObject parent)
        {
            ThinkGearUIProgressBar bars = Kit.Add<ThinkGearUIProgressBar>(name, parent);
            bars.proBar_ATT = HeadsetSlider("ATT", bars, ThinkGearUIProgressBar.ShowType.ATT);
            bars.proBar_MED = HeadsetSlider("MED", bars, ThinkGearUIProgressBar.ShowType.MED);
            return bars;
        }

        // A bar with its follow marker, which rises with the value and lights its Lighting sprite.
        static UISlider HeadsetSlider(string name, ThinkGearUIProgressBar bars, ThinkGearUIProgressBar.ShowType type)
        {
            UISlider slider = Kit.Slider(name, bars.gameObject);
            ThinkgearUIProgressBarFollow follow = Kit.Sprite("Follow", slider.gameObject, "Follow" + name).gameObject.AddComponent<ThinkgearUIProgressBarFollow>();
            follow.progressbar = slider;
            follow.bottomPosY = -100;
            follow.topPosY = 100;
            follow.lighting = Kit.Sprite("Lighting", follow.gameObject, "Lighting" + name);
            follow.tgProbar = bars;
            follow.type = type;
            return slider;
        }

        // The wear guide: the finger hint shown while the headset sits badly, and its five pages.
        static void WearGuide(GameObject parent)
        {
            WearManager wear = Kit.Add<WearManager>("Horizontal version", parent);
            GameObject go = wear.gameObject;
            wear.parents = go;
            wear.shouzhi = Kit.Button("shouzhi", go, go, "IsShowej_ys");
            wear.panel = Kit.Obj("Panel", go);
            wear.heimu = Kit.Sprite("heimu", wear.panel, "Black").gameObject;
            wear.panels = new GameObject[5];
            for (int i = 0; i < 5; i++) wear.panels[i] = Kit.Obj("Page" + i, wear.panel, i == 0);
            wear.signal = Kit.Sprite("Signal", wear.panels[4], "Signal4").gameObject;
            foreach (string button in new[] { "Next", "Back", "Close", "KeFu" }) Kit.Button("Guide " + button, wear.panel, go, button);
        }

        // The EEG curve: its button, the panel with the signal value; the lines are its own.
        static void EEGCurve(GameObject parent)
        {
            EEGCurveManager eeg = Kit.Add<EEGCurveManager>("EEGCurve", parent);
            eeg.moveSpeed = 0.1f;
            eeg.detection = Kit.Obj("Detection", eeg.gameObject);
            eeg.sgValue = Kit.Label("Signal Value", eeg.detection);
            Kit.Button("Button EEG", eeg.gameObject, eeg.gameObject, "ShowEEGCure");
        }

        // The result panel (ThinkGearManager.macroResultPrefab): part 1 the five band bars, part 2
        // the curves, the scores, help, language and close buttons, and the help pages.
        static GameObject ResultPanelPrefab()
        {
            GameObject go = Engine.Asset("MacroResult Panel");
            MacroResultController result = go.AddComponent<MacroResultController>();
            GameObject common = result.commonPanel = Kit.Obj("Common", go);
            GameObject part1 = result.part1Plane = Kit.Obj("Part1", go);
            GameObject part2 = result.part2Plane = Kit.Obj("Part2", go);

            result.zonePercentObjects = new GameObject[5];
            result.zoneValues = new UILabel[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject zone = result.zonePercentObjects[i] = Kit.Obj("Zone" + i, part1);
                GameObject bar = Kit.Obj("macroZonePercentProgress", zone);
                UISlider slider = bar.AddComponent<UISlider>();
                slider.foreground = Kit.Add<UISlicedSprite>("Foreground", bar).transform;
                slider.sliderValue = 0;
                bar.AddComponent<DymanicProgressbarController>();
                result.zoneValues[i] = Kit.Label("Value", zone);
            }
            result.attShowButton = Kit.Button("Button ATT", part1, go, "ShowAttZonePercent");
            result.medShowButton = Kit.Button("Button MED", part1, go, "ShowMedZonePercent");
            Kit.Sprite("Background", result.attShowButton, "ButtonATT");
            Kit.Sprite("Background", result.medShowButton, "ButtonMED");
            result.histogramAnalyseLabel = Kit.Label("Label HistogramAnalyse", part1);
            Kit.Button("Button Part2", part1, go, "ShowPart2Plane");

            result.bottomLeftPos = Kit.Obj("BottomLeft", part2);
            result.bottomRightPos = Kit.Obj("BottomRight", part2);
            result.topLeftPos = Kit.Obj("TopLeft", part2);
            result.bottomLeftPos.transform.localPosition = new Vector3(-300, -150, 0);
            result.bottomRightPos.transform.localPosition = new Vector3(300, -150, 0);
            result.topLeftPos.transform.localPosition = new Vector3(-300, 150, 0);
            result.curveAnalyseLabelAtt = Kit.Label("Label CurveAnalyse", part2);
            result.curAnalyseLabelMed = Kit.Label("Label CurveAnalyseMed", part2);
            Kit.Button("Button Part1", part2, go, "ShowPart1Plane");

            result.attScoreText = Kit.Label("Label AttScore", common);
            result.medScoreText = Kit.Label("Label MedScore", common);
            Kit.Button("Button Help", common, go, "ShowHelpInfoPanel");
            Kit.Button("Button Close", common, go, "ClosePlane");
            GameObject languages = Kit.Obj("Languages", common);
            result.languages = new[] { Kit.Checkbox("Chinese", languages, go, "OnLanguageActivate", false, languages.transform),
                                       Kit.Checkbox("English", languages, go, "OnLanguageActivate", false, languages.transform) };

            GameObject help = result.helpPanel = Kit.Obj("Help", go);
            result.helpHistogramRadioBtn = Kit.Checkbox("Tab Histogram", help, null, null, false, help.transform);
            result.helpCurveRadioBtn = Kit.Checkbox("Tab Curve", help, null, null, false, help.transform);
            result.helpScoreRadioBtn = Kit.Checkbox("Tab Score", help, null, null, false, help.transform);
            result.helpEffRadioBtn = Kit.Checkbox("Tab Eff", help, go, "ShowEffHelpInfo", false, help.transform);
            result.helpInfoPlane1 = Kit.Label("Help Histogram", help, "柱状图：五个分数段各占多少时间").gameObject;
            result.helpInfoPlane2 = Kit.Label("Help Curve", help, "曲线：专注度和放松度随时间的变化").gameObject;
            result.helpInfoPlane3 = Kit.Label("Help Score", help, "得分：这一局的平均值").gameObject;
            result.helpInfoPlane4 = Kit.Label("Help Eff", help, "效率：60分以上的时间所占的比例").gameObject;
            Kit.Button("Button CloseHelp", help, go, "CloseHelpInfoPanel");
            return go;
        }
    }
}
