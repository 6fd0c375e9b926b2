// The game scene: what Application.LoadLevel("GameNN") opens (map N, level N; a bare "game" opens
// Game00). The tower-defence kit's stand-ins run the level; the game's own scripts charge the tower
// resources by the headset, run the level's tutorial, and show the tower card and the victory pages.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The build buttons' towers, in the order of their resources.
        static readonly string[] BuildTowers = { "SDK", "MM", "DD", "SS", "BJ" };

        /// <summary>The level: kit objects, tower icons, tutorial, tower card, victory pages, headset manager.</summary>
        static partial void GameScene()
        {
            string digits = new string(Engine.LoadedLevel.Where(char.IsDigit).ToArray());
            int level = digits.Length > 1 ? digits[digits.Length - 1] - '0' : 0;

            GameObject control = Kit.Obj("GameControl");
            control.AddComponent<ResourceManager>();
            control.AddComponent<GameControl>();
            Kit.Obj("AudioManager").AddComponent<AudioManager>();
            Kit.Add<Platform>("Platform", null).gameObject.AddComponent<BoxCollider>();

            GameObject root = Kit.Obj("UIRoot");
            UInGUI ui = Kit.Add<UInGUI>("UInGUI", root);
            ui.towerNames = BuildTowers;
            ui.buildButtons = Enumerable.Range(0, BuildTowers.Length).Select(i => TowerIcon(i, ui.gameObject)).ToArray();
            ui.helpButton = Kit.Button("ButtonHelp", ui.gameObject, null, null);
            ui.powerArrow = Kit.Sprite("PowerArrow", ui.gameObject, "arrow").gameObject;

            // Only the first level (Game00) has tutorial 00; the others start on a tap (tutorial 04).
            if (digits.Length < 2 || digits == "00") Tutorial00(root, ui.helpButton.GetComponent<Collider>());
            else Tutorial04(root);
            Kit.Label("LabelReady", root, "Charge your towers: the game starts soon").gameObject.AddComponent<AutoDestoryObj>();
            TowerCard(root, BuildTowers[level % BuildTowers.Length]);
            WinLast(root, ui);

            if (ThinkGearManager.instance == null)
                Object.Instantiate(Resources.Load("ThinkgearManager"), new Vector3(9999, 9999, 0), Quaternion.identity);
        }

        /// <summary>A build button: GameTowerIcon + its label, icon, highlight, power slider and effects (named with its index last).</summary>
        static GameTowerIcon TowerIcon(int index, GameObject parent)
        {
            GameTowerIcon icon = Kit.Add<GameTowerIcon>("GameTowerIcon" + index, parent);
            GameObject go = icon.gameObject;
            go.AddComponent<BoxCollider>();
            icon.labelResource = Kit.Label("LabelResource", go, "0");
            icon.spriteIcon = Kit.Sprite("Icon", go, BuildTowers[index]);
            icon.buildPowerBMG = Kit.Sprite("Highlight", go, "highlight");
            icon.powerSlider = Kit.Add<UISlider>("PowerSlider", go);
            icon.powerSliderBackground = Kit.Sprite("Background", icon.powerSlider.gameObject);
            icon.powerSliderForeground = Kit.Add<UIFilledSprite>("Foreground", icon.powerSlider.gameObject);
            icon.powerSlider.foreground = icon.powerSliderForeground.transform;
            icon.audioOfPowerModel = new AudioClip { name = "powerModel" };
            icon.audioOfPowerMakeOne = new AudioClip { name = "powerMakeOne" };
            icon.powerEffectController = Kit.Add<ParticleCollector>("ParticleCollector", go);
            icon.powerEffectController.gameObject.AddComponent<ParticleEmitter>();
            icon.powerEffectController.gameObject.AddComponent<ParticleAnimator>();
            icon.powerEffectController.attColor = new Color(1, 0.3f, 0.3f, 1);
            icon.powerEffectController.medColor = new Color(0.3f, 0.5f, 1, 1);
            icon.powerMakedEffect = Kit.Add<ParticleEmitter>("PowerMadeEffect", go);
            return icon;
        }

        /// <summary>The first level's tutorial: five step pages, a touch block and the help button's collider.</summary>
        static void Tutorial00(GameObject root, Collider help)
        {
            GameTutorial00 tutorial = Kit.Add<GameTutorial00>("GameTutorial00", root);
            GameObject go = tutorial.gameObject;
            tutorial.touchBlock = Kit.Obj("TouchBlock", go);
            tutorial.touchBlock.AddComponent<MeshCollider>();
            tutorial.allPageRoot = Kit.Obj("Pages", go);
            tutorial.panelHelp = Kit.Obj("PanelHelp", go);
            tutorial.help = help;
            string[] tips =
            {
                "Tap a tower icon to charge it",
                "Keep your focus above the arrow to fill the bar",
                "Tap the map to build the tower",
                "Well done! The enemies are coming",
                "A tower unit is ready: tap help",
            };
            GameObject[] steps = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                steps[i] = Kit.Obj("Step" + (i + 1), tutorial.allPageRoot, i == 0);
                Kit.Label("Tip", steps[i], tips[i]);
            }
            tutorial.step1Root = steps[0];
            tutorial.step2Root = steps[1];
            tutorial.step3Root = steps[2];
            tutorial.step4Root = steps[3];
            tutorial.step5Root = steps[4];
        }

        /// <summary>The other levels' start page: a tap (after three seconds) starts the game.</summary>
        static void Tutorial04(GameObject root)
        {
            GameTutorial04 tutorial = Kit.Add<GameTutorial04>("GameTutorial04", root);
            tutorial.touchGame = Kit.Button("TouchGame", tutorial.gameObject, tutorial.gameObject, "OnTouchGame").GetComponent<BoxCollider>();
        }

        /// <summary>The tower card of the level's tower: bars out of five (the handbook's stars), mode, picture (registered by MainPrefabs), name and skill.</summary>
        static void TowerCard(GameObject root, string tower)
        {
            int stats = System.Array.IndexOf(Towers, tower);
            GameNewTower card = Kit.Add<GameNewTower>("GameNewTower", root);
            GameObject go = card.gameObject;
            card.towerName = tower;
            card.attack = TowerStars[stats, 0];
            card.speed = TowerStars[stats, 1];
            card.range = TowerStars[stats, 2];
            card.trAttack = Sprites("Attack", go, 5);
            card.trSpeed = Sprites("Speed", go, 5);
            card.trRange = Sprites("Range", go, 5);
            card.spriteMode = Kit.Sprite("Mode", go);
            card.texturePic = Kit.Add<UITexture>("Picture", go);
            card.labelName = Kit.Label("Name", go);
            card.labelSkill = Kit.Label("Skill", go);
        }

        /// <summary>The victory pages (the in-game UI opens them on a won game): three placeholder pages with their clips, and the button that turns them.</summary>
        static void WinLast(GameObject root, UInGUI ui)
        {
            GameWinLast win = Kit.Add<GameWinLast>("GameWinLast", root, false);
            ui.winPanel = win.gameObject;
            win.winTexture = Kit.Add<UITexture>("Page", win.gameObject);
            win.win01 = Kit.Art("win01");
            win.win02 = Kit.Art("win02");
            win.win03 = Kit.Art("win03");
            win.clip1 = new AudioClip { name = "win1" };
            win.clip2 = new AudioClip { name = "win2" };
            win.clip3 = new AudioClip { name = "win3" };
            Kit.Button("ButtonNext", win.gameObject, win.gameObject, "OnGameWinLast");
        }
    }
}
