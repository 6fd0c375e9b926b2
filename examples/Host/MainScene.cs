// The main scene ("Main"): the home page, map and level select and handbook prefabs, the loading
// tip and swipe tutorial that GameMainSenceUI holds, and the scene's own objects (GameMainSenceUI,
// the UI root scaled to the screen, the background camera, the music, the new player's maps).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static readonly string[] MapNames = { "Forest", "Desert", "Snow" };
        // The handbook's towers with their attack, speed and range stars (MM: slow and duration).
        static readonly string[] Towers = { "BJ", "DD", "MM", "SDK", "SS" };
        static readonly int[,] TowerStars = { { 4, 2, 5 }, { 5, 1, 2 }, { 3, 3, 3 }, { 2, 5, 3 }, { 4, 2, 4 } };
        static GameObject loadingPrefab, tutorialPrefab;

        static string MapIcon(int map, bool locked) { return "Textures/MapIcon" + map + (locked ? "_Lock" : ""); }

        // The prefabs the main scene loads or holds, and placeholder art for the pictures its scripts show.
        static partial void MainPrefabs()
        {
            HomePagePrefab();
            SelectMapPrefab();
            HandbookPrefab();
            loadingPrefab = Engine.Asset("loading");
            loadingPrefab.AddComponent<LevelLoading>().lbTip = Kit.Label("Tip", loadingPrefab);
            tutorialPrefab = TutorialPrefab();
            for (int i = 0; i < MapNames.Length; i++)
                foreach (string path in new[] { "Textures/mapBg" + i, MapIcon(i, false), MapIcon(i, true) })
                    Engine.RegisterPrefab(path, Kit.Art(path.Substring(9)));
            foreach (string tower in Towers) Engine.RegisterPrefab("Textures/Bmg_Hb_" + tower, Kit.Art("Bmg_Hb_" + tower));
        }

        // A button whose UIButtonMessage calls function on its own object.
        static GameObject SelfButton(string name, GameObject parent, string function)
        {
            GameObject go = Kit.Button(name, parent, parent, function);
            go.GetComponent<UIButtonMessage>().target = go;
            return go;
        }

        static UISprite[] Sprites(string name, GameObject parent, int count)
        {
            var sprites = new UISprite[count];
            for (int i = 0; i < count; i++) sprites[i] = Kit.Sprite(name + i, parent, name);
            return sprites;
        }

        // Main/UIMain_HomePage: its camera, the logo, the options panel with its switches, start and handbook.
        static void HomePagePrefab()
        {
            Kit.Prefab("Main/UIMain_HomePage", root =>
            {
                var page = root.AddComponent<GameMainSenceHomepage>();
                GameObject cam = Kit.Obj("Camera_homepage", root);
                page.curCamera = cam.AddComponent<Camera>();
                GameObject logoPanel = Kit.Obj("Panel", Kit.Obj("Anchor topleft", cam));
                page.logoTitleObject = Kit.Sprite("Sprite (Bmg_Logo)", logoPanel, "Bmg_Logo").gameObject;
                GameObject options = page.optionObject = Kit.Obj("Options", cam);
                options.transform.localPosition = new Vector3(-255, 0, 0);
                page.buttonPopup = Kit.Button("ButtonPopup", options, root, "OnOptionPopup");
                page.buttonPopback = Kit.Button("ButtonPopback", options, root, "OnOptionPopback");
                page.cbMusic = Kit.Checkbox("CheckboxMusic", options, root, "OnMusicActivate");
                page.cbButtonEffect = Kit.Checkbox("CheckboxEffect", options, root, "OnEffectActivate");
                page.cbEnglish = Kit.Checkbox("CheckboxEnglish", options, root, "OnEnglishActivate");
                Kit.Button("ButtonQuit", options, root, "OnGameQuit");
                page.buttonStartGame = Kit.Button("ButtonStartGame", cam, root, "OnGameSelect");
                Kit.Button("ButtonHandbook", cam, root, "OnHandbook");
            });
        }

        // Main/UIMain_SelectMap: the map grid in its draggable panel, the chosen map's background and
        // level grid, the map and level templates the grids are filled from, and back.
        static void SelectMapPrefab()
        {
            Kit.Prefab("Main/UIMain_SelectMap", root =>
            {
                var select = root.AddComponent<GameMainSelectMap>();
                select.thisCamera = Kit.Add<Camera>("Camera", root);
                select.uiBg = Kit.Sprite("UIBg", root, "Bmg_SelectMap").gameObject;
                select.mapBg = Kit.Add<UITexture>("MapBg", root, false);
                select.mapDragPanel = Kit.Add<UIDraggablePanel>("MapPanel", root);
                select.mapGrid = Kit.Add<UIGrid>("MapGrid", select.mapDragPanel.gameObject);
                select.levelGrid = Kit.Add<UIGrid>("LevelGrid", root);
                select.levelGrid.maxPerLine = 4;
                Kit.Button("ButtonBack", root, root, "OnButtonBack");

                GameObject map = select.mapTemplate = SelfButton("MapTemplate", root, "MapItemClick");
                map.AddComponent<GameMainSelectMapItem>();
                Kit.Add<UITexture>("Texture", map);
                Kit.Sprite("Title", map);
                Kit.Label("Label", map);

                GameObject level = select.levelTemplate = SelfButton("LevelTemplate", root, "OnLevelGo");
                var item = level.AddComponent<GameMainSelectLevelItem>();
                item.bmg = Kit.Sprite("Bmg", level, "Bmg_Lock");
                item.labelName = Kit.Label("Label", level);
                item.labelNameShade = Kit.Label("LabelShade", level);
                item.starGolds = Sprites("StarGold", level, 3);
                item.starSilvers = Sprites("StarSilver", level, 3);
                item.starCoppers = Sprites("StarCopper", level, 3);
            });
        }

        // Main/UIMain_Handbook: the title page (its think-tank entry opens the detail page), the detail
        // page with the tower card and one entry per tower, and back.
        static void HandbookPrefab()
        {
            Kit.Prefab("Main/UIMain_Handbook", root =>
            {
                var book = root.AddComponent<GameMainHandBook>();
                book.thisCamera = Kit.Add<Camera>("Camera", root);
                book.hbTitleRoot = Kit.Obj("TitleRoot", root);
                book.hbTitleZhiku = Kit.Button("Zhiku", book.hbTitleRoot, root, "OnZhikuDetail");
                book.hbTitleZhiku.transform.localPosition = new Vector3(0, 700, 0);
                book.hbTitleMonian = Kit.Obj("Monian", book.hbTitleRoot);
                GameObject detail = book.hbDetailRoot = Kit.Obj("DetailRoot", root);
                detail.transform.localPosition = new Vector3(0, 700, 0);
                book.hbDetailNameLabel = Kit.Label("Name", detail);
                book.hbDetailSkillLabel = Kit.Label("Skill", detail);
                book.spriteType = Kit.Sprite("Type", detail);
                book.titleAtack = Kit.Label("TitleAttack", detail);
                book.titleSpeed = Kit.Label("TitleSpeed", detail);
                book.hbDetailStarRoots0 = Sprites("AttackStar", detail, 5);
                book.hbDetailStarRoots1 = Sprites("SpeedStar", detail, 5);
                book.hbDetailStarRoots2 = Sprites("RangeStar", detail, 5);
                UITexture picture = Kit.Add<UITexture>("Picture", detail);
                GameObject items = Kit.Obj("Items", detail);
                for (int i = 0; i < Towers.Length; i++)
                {
                    var entry = SelfButton(Towers[i], items, "Show").AddComponent<GameMainHandBookItem>();
                    entry.itemTexture = picture;
                    entry.itemName = Towers[i];
                    entry.attackValue = TowerStars[i, 0];
                    entry.attackSpeed = TowerStars[i, 1];
                    entry.attackRange = TowerStars[i, 2];
                    entry.isDefault = Towers[i] == "SDK";
                }
                Kit.Button("ButtonBack", root, root, "OnButtonBack");
            });
        }

        // The swipe tutorial: three pages in a draggable panel whose scroll bar follows drags on the
        // touch panel, one radio checkbox a page, and Next.
        static GameObject TutorialPrefab()
        {
            GameObject root = Engine.Asset("tutorialDemo");
            var tutorial = root.AddComponent<TutorialManager2>();
            tutorial.maxTrainPageCount = 3;
            tutorial.draggablePanelScrollBarTrain = Kit.Add<UIScrollBar>("ScrollBar", root);
            GameObject panel = Kit.Obj("Panel", root);
            panel.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 1024, 768);
            tutorial.uidraggablepanel = panel.AddComponent<UIDraggablePanel>();
            tutorial.uidraggablepanel.horizontalScrollBar = tutorial.draggablePanelScrollBarTrain;
            for (int i = 0; i < 3; i++)
            {
                Transform page = Kit.Sprite("Page" + i, panel, "Tutorial" + i).transform;
                page.localPosition = new Vector3(1024 * i, 0, 0);
                page.localScale = new Vector3(1024, 768, 1);
            }
            tutorial.touchPanelOfTrain = Kit.Obj("TouchPanel", root);
            tutorial.touchPanelOfTrain.AddComponent<BoxCollider>();
            tutorial.touchPanelOfTrain.AddComponent<UIDragPanelContents>().draggablePanel = tutorial.uidraggablepanel;
            GameObject checkboxes = Kit.Obj("Checkboxes", root);
            tutorial.checkboxTrains = new UICheckbox[3];
            for (int i = 0; i < 3; i++) tutorial.checkboxTrains[i] = Kit.Checkbox("Checkbox" + i, checkboxes, null, null, false, checkboxes.transform);
            Kit.Button("Next", root, root, "Next");
            return root;
        }

        // The scene: GameMainSenceUI, the background camera and picture, the UI root, the music, and
        // the maps a new player starts with (the first map open, eight levels each).
        static partial void MainScene()
        {
            var ui = Kit.Add<GameMainSenceUI>("GameMainSenceUI", null);
            ui.loading = loadingPrefab;
            ui.tutorialDemo = tutorialPrefab;
            GameObject bgCamera = Kit.Obj("Camera", Kit.Obj("UI Root (2D) Background"));
            bgCamera.AddComponent<Camera>();
            GameObject background = Kit.Sprite("Background", bgCamera, "Bmg_Main").gameObject;
            background.transform.localScale = new Vector3(1280, 960, 1);
            GameObject uiRoot = Kit.Obj("UI Root (2D)");
            uiRoot.AddComponent<UIRoot>();
            uiRoot.AddComponent<NGUIRootAuto>().background = background;
            Kit.Add<AudioManager>("AudioManager", null);
            var maps = new List<ModelMap>();
            for (int i = 0; i < MapNames.Length; i++)
            {
                var map = new ModelMap(MapNames[i], i > 0, 8, MapIcon(i, false), MapIcon(i, true));
                for (int j = 0; j < map.levels.Length; j++) map.levels[j] = new ModelLevel();
                maps.Add(map);
            }
            Kit.Add<MapManager>("MapManager", null).maps = maps;
            ParentObjects(uiRoot);
        }
    }
}
