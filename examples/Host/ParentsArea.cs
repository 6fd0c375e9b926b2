// The parents' area: its objects in the main scene (profiles, trend chart and hexagon, time limits
// behind a code, advice, ranking by age) and its prefabs (the pass-code panel, which is also
// ParentManager's time-out tip, and the profile row).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        const string PassPanelPath = "Parent/ParentPanelPass";
        const string UserRowPath = "Parent/UserRow";

        static partial void ParentPrefabs()
        {
            PassPanel();
            UserRow();
        }

        static partial void ParentManagerSetup(ParentManager manager)
        {
            manager.timeOutTip = PassPanel();
        }

        /// <summary>The pass-code panel / time-out tip: the unlock panel (exit, unlock) and the keypad.
        /// Made on first use: ManagerPrefabs asks for it before ParentPrefabs runs.</summary>
        static GameObject PassPanel()
        {
            // The same path is both looked up and handed to Kit.Prefab, so the panel is built only
            // when Resources.Load gives back no GameObject; ParentManagerSetup and TimePage reach
            // this same prefab through this call.
            return Resources.Load(PassPanelPath) as GameObject ?? Kit.Prefab(PassPanelPath, root =>
            {
                // ParentTimeOut sits on the root, so the exit and unlock buttons, which name root
                // as their target, deliver OnExitApp and OnUnlockApp to it.
                ParentTimeOut timeOut = root.AddComponent<ParentTimeOut>();
                timeOut.panelUnlock = Kit.Obj("PanelUnlock", root);
                Kit.Button("ButtonExit", timeOut.panelUnlock, root, "OnExitApp");
                Kit.Button("ButtonUnlock", timeOut.panelUnlock, root, "OnUnlockApp");
                timeOut.panelPass = Kit.Obj("PanelPassword", root);
                Kit.Label("lbToolTip", timeOut.panelPass);
                // lbPass is kept so that each key button below gets this one label: all twelve
                // ParentTypeCode components share it.
                UILabel typed = Kit.Label("lbPass", timeOut.panelPass);
                // Twelve keys, named Button0 to Button9, ButtonX and ButtonSpace. They get no
                // target or function, so their handling comes only from the ParentTypeCode added
                // to each.
                foreach (string key in new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "X", "Space" })
                    Kit.Button("Button" + key, timeOut.panelPass, null, null).AddComponent<ParentTypeCode>().labelPass = typed;
            });
        }

        /// <summary>One row of the profile list: tap to select, btDelete (with the id and age) to delete.</summary>
        static GameObject UserRow()
        {
            return Resources.Load(UserRowPath) as GameObject ?? Kit.Prefab(UserRowPath, row =>
            {
                // The row gets a collider, as the tappable trend points do, before its click relay
                // is added.
                row.AddComponent<BoxCollider>();
                // UIButtonMessage sends OnSelectUser to the row itself, passing the row's
                // GameObject. The ParentUserControl added next sits on that same object.
                UIButtonMessage select = row.AddComponent<UIButtonMessage>();
                select.target = row;
                select.functionName = "OnSelectUser";
                ParentUserControl user = row.AddComponent<ParentUserControl>();
                user.self = row;
                // The delete button also targets the row, so OnDeleteUser reaches the row's
                // ParentUserControl. lbUser and lbAge are children of this button, not of the row.
                GameObject delete = Kit.Button("btDelete", row, row, "OnDeleteUser");
                user.lbUser = Kit.Label("lbUser", delete);
                Kit.Label("lbAge", delete);
            });
        }

        /// <summary>The area (off until NGUIRootAuto.ShowParents): home, age prompt, profiles, four pages.</summary>
        static partial void ParentObjects(GameObject uiRoot)
        {
            // The area is built switched off. ButtonParents sends ShowParents to the UI root, and
            // NGUIRootAuto there holds the area as parentsC.
            GameObject area = Kit.Obj("CameraParent", uiRoot, false);
            uiRoot.GetComponent<NGUIRootAuto>().parentsC = area;
            Kit.Button("ButtonParents", uiRoot, uiRoot, "ShowParents");

            ParentControl control = Kit.Add<ParentControl>("ParentControl", area);
            GameObject target = control.gameObject;
            control.cameraParent = area;
            // There are five slots but only indices 1 to 4 are filled, so menus[i] matches
            // MenuControl i, ButtonMenu i and OnParent_Menu i. Slot 0 stays null.
            var menus = new GameObject[5];
            for (int i = 1; i <= 4; i++) menus[i] = Kit.Obj("MenuControl" + i, area);

            control.panelHome = Kit.Obj("PanelHome", area);
            for (int i = 1; i <= 4; i++) Kit.Button("ButtonMenu" + i, control.panelHome, target, "OnParent_Menu" + i);
            Kit.Button("ButtonBack", area, target, "OnMenuBack");
            GameObject normal = Kit.Obj("PanelNormal", area);
            control.bgMubu = Kit.Sprite("SpriteMubu", normal, "mubu").gameObject;
            control.bgBlack = Kit.Sprite("SpriteBlack", normal, "black").gameObject;
            control.panelErrorData = Kit.Obj("PanelErrorData", area);
            control.panelErrorSetOk = Kit.Obj("PanelErrorSetOk", area);
            // lbTip and the age prompt's lbUser are not kept on ParentControl; they reach the time
            // page only through TimePage's parameters.
            UILabel lbTip = Kit.Label("lbTip", control.panelErrorSetOk);

            GameObject anchor = Kit.Obj("AnchorCenter", Kit.Obj("PanelLogin", area));
            control.panelLogin = Kit.Obj("PanelCAge", anchor);
            UILabel lbUser = Kit.Label("lbUser", control.panelLogin);
            UIInput input = Kit.Add<UIInput>("InputAge", control.panelLogin);
            // One label serves both as the input's display and as control.lbAge, so setting
            // input.text also changes what lbAge shows.
            input.label = control.lbAge = Kit.Label("lbAge", input.gameObject);
            Kit.Button("ButtonOK", control.panelLogin, target, "OnSetAge");
            // The age prompt's exit button targets MenuControl2, so OnExitCAge goes to the
            // ParentMenu2 that is added there later in this method.
            control.btExitCAge = Kit.Button("btExitCAge", control.panelLogin, menus[2], "OnExitCAge");
            control.panelUserList = Kit.Obj("PanelUser", anchor);
            control.lbCurrentUser = Kit.Label("lbCurrentUser", control.panelUserList);
            // The rows are laid out vertically, 60 units apart. parentUser is the grid's object
            // and childUser is the row prefab.
            UIGrid grid = Kit.Add<UIGrid>("Grid", control.panelUserList);
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.cellHeight = 60;
            control.parentUser = grid.gameObject;
            control.childUser = UserRow();

            control.panelAll = Kit.Obj("PanelAll", area);
            control.panelMenu1 = Kit.Obj("PanelMenu1", control.panelAll);
            control.panelMenu2 = Kit.Obj("PanelMenu2", control.panelAll);
            control.panelMenu3 = Kit.Obj("PanelMenu3", control.panelAll);
            control.panelMenu4 = Kit.Obj("PanelMenu4", control.panelAll);
            // Each page component is added to its MenuControl object. The four page panels must
            // already exist, because each page method reads control.panelMenuN.
            TrendPage(menus[1].AddComponent<ParentMenu1>(), control);
            TimePage(menus[2].AddComponent<ParentMenu2>(), control, lbTip, lbUser);
            AdvicePage(menus[3].AddComponent<ParentMenu3>(), control);
            RankPage(menus[4].AddComponent<ParentMenu4>(), control);
        }

        /// <summary>Trend chart (ten points with their labels), att/med switch, hexagon of six sliders.</summary>
        static void TrendPage(ParentMenu1 menu, ParentControl control)
        {
            GameObject panel = control.panelMenu1, target = menu.gameObject;
            menu.tipData = control.panelErrorData;
            menu.bgBlack = control.bgBlack;
            menu.panelChangeAtt = Kit.Obj("PanelChangeAtt", panel);
            Kit.Button("ButtonAtt", menu.panelChangeAtt, target, "OnMenu1_Att");
            Kit.Button("ButtonMed", menu.panelChangeAtt, target, "OnMenu1_Med");
            Kit.Button("ButtonHexagon", panel, target, "OnChangeHexagon");
            // The array order is fixed: title, icon and arrow sprites, then the title, state and
            // advice labels, one array per kind.
            menu.bgTrend = new[] { Kit.Sprite("bgTrendTitle", panel), Kit.Sprite("bgTrendIcon", panel), Kit.Sprite("bgTrendArrow", panel) };
            menu.lbTrend = new[] { Kit.Label("lbTrendTitle", panel), Kit.Label("lbTrendState", panel), Kit.Label("lbTrendAdvice", panel) };

            menu.panelDraw = Kit.Obj("PanelDraw", panel);
            menu.Line0 = Kit.Obj("Line0", menu.panelDraw).transform;
            // Line0 and Line100 share x = -420 and sit at y = -200 and y = 200, so they are 400
            // units apart vertically.
            menu.Line0.localPosition = new Vector3(-420, -200, 0);
            menu.Line100 = Kit.Obj("Line100", menu.panelDraw).transform;
            menu.Line100.localPosition = new Vector3(-420, 200, 0);
            menu.planeLines = Kit.Obj("PlaneLines", menu.panelDraw).transform;
            menu.lineWidth = 4;
            // X_start (-405) lies 15 units right of the lines' x (-420). X_length is 90.
            menu.X_start = -405;
            menu.X_length = 90;
            menu.btPoint = new UIButton[10];
            for (int i = 0; i < 10; i++)
            {
                GameObject point = Kit.Obj("Point" + i, menu.panelDraw);
                point.AddComponent<BoxCollider>();
                menu.btPoint[i] = point.AddComponent<UIButton>();
                // Each point's index matches its slot in btPoint and its name. For example, Point3
                // is btPoint[3] and carries index 3.
                point.AddComponent<ParentMenu1_PointDown>().index = i;
                Kit.Label("Label", point);
                Kit.Label("LabelDate", point);
                Kit.Sprite("bgCircle", point);
                Kit.Sprite("bgPoint", point);
            }

            // The hexagon panel is set on both ParentControl and ParentMenu1 in one assignment.
            control.panelHexagon = menu.panelHexagon = Kit.Obj("PanelHexagon", panel);
            var sliders = new UISlider[6];
            var labels = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                // Object names count from 1 while the arrays count from 0. For example, sliders[0]
                // is "point1" and labels[0] is "lb1".
                sliders[i] = Kit.Slider("point" + (i + 1), menu.panelHexagon);
                labels[i] = Kit.Label("lb" + (i + 1), menu.panelHexagon);
            }
            // The arrays are only a staging area; the page reads six separate slider fields and
            // six separate label fields.
            menu.point1 = sliders[0]; menu.point2 = sliders[1]; menu.point3 = sliders[2];
            menu.point4 = sliders[3]; menu.point5 = sliders[4]; menu.point6 = sliders[5];
            menu.lb1 = labels[0]; menu.lb2 = labels[1]; menu.lb3 = labels[2];
            menu.lb4 = labels[3]; menu.lb5 = labels[4]; menu.lb6 = labels[5];
        }

        /// <summary>Time limits: switch, lock/save button, two minute sliders, the age change; the code panel prefab.</summary>
        static void TimePage(ParentMenu2 menu, ParentControl control, UILabel lbTip, UILabel lbUser)
        {
            GameObject panel = control.panelMenu2, target = menu.gameObject;
            menu.mubuSpirt = control.bgMubu;
            // This is the pass-code prefab itself, the same object ParentManagerSetup gives
            // ParentManager as timeOutTip.
            menu.panelPass = PassPanel();
            menu.panelTip = control.panelErrorSetOk;
            menu.lbTip = lbTip;
            menu.panelAge = control.panelLogin;
            menu.btExitCAge = control.btExitCAge;
            menu.lbUser = lbUser;

            GameObject switchButton = Kit.Button("ButtonSwitch", panel, target, "OnMenuSwitch");
            // Kit.Button returns a plain GameObject, so a UIButton is added to it for the page to
            // hold. The lock button gets the same treatment below.
            menu.btSwitch = switchButton.AddComponent<UIButton>();
            menu.uiSwitch = Kit.Sprite("Switch", switchButton, "off");
            GameObject lockButton = Kit.Button("ButtonLock", panel, target, "OnSetTime");
            menu.btLock = lockButton.AddComponent<UIButton>();
            menu.uiLock = Kit.Sprite("Background", lockButton, "4di");
            menu.uiLockS = Kit.Sprite("Lock", lockButton, "lock");
            menu.lbLock = Kit.Label("Label", lockButton);
            Kit.Button("ButtonChangeAge", panel, target, "OnChangeAge");
            // Each call fills three fields of the page: the slider it returns, plus its value
            // label and collider through the out parameters.
            menu.timeSlider = MinuteSlider("SliderTime", panel, out menu.lbTime, out menu.timeColl);
            menu.restSlider = MinuteSlider("SliderRest", panel, out menu.lbRest, out menu.restColl);
        }

        static UISlider MinuteSlider(string name, GameObject parent, out UILabel label, out BoxCollider collider)
        {
            UISlider slider = Kit.Slider(name, parent);
            // The label is a child of the slider and starts showing "1".
            label = Kit.Label("Label", slider.gameObject, "1");
            label.gameObject.AddComponent<ParentMenu2_SliderValue>();
            // With the label as event receiver, every change of the slider's value is sent as
            // OnSliderChange to the label's object, where ParentMenu2_SliderValue sits.
            slider.eventReceiver = label.gameObject;
            // This is the collider Kit.Slider put on the slider's object, or null if it added
            // none.
            collider = slider.GetComponent<BoxCollider>();
            return slider;
        }

        /// <summary>Advice: the face, three top texts and the advice text.</summary>
        static void AdvicePage(ParentMenu3 menu, ParentControl control)
        {
            menu.tipData = control.panelErrorData;
            menu.bgBlack = control.bgBlack;
            // Only the face and the three top labels sit under panelTop; LabelBottom hangs
            // directly on the page panel.
            menu.panelTop = Kit.Obj("PanelTop", control.panelMenu3);
            menu.face = Kit.Sprite("Face", menu.panelTop);
            menu.labelTop = new[] { Kit.Label("LabelTop0", menu.panelTop), Kit.Label("LabelTop1", menu.panelTop), Kit.Label("LabelTop2", menu.panelTop) };
            menu.labelBottom = Kit.Label("LabelBottom", control.panelMenu3);
        }

        /// <summary>Ranking: five stacked band planes with their textures, the marker and labels, the tips, SetRank.</summary>
        static void RankPage(ParentMenu4 menu, ParentControl control)
        {
            GameObject panel = control.panelMenu4, target = menu.gameObject;
            // SetRank is added to the same object as ParentMenu4, which is also the target of the
            // att and med buttons.
            menu.rank = target.AddComponent<SetRank>();
            menu.tipData = control.panelErrorData;
            menu.bgMubu = control.bgMubu;
            Kit.Button("ButtonAtt", panel, target, "OnMenu4_Att");
            Kit.Button("ButtonMed", panel, target, "OnMenu4_Med");
            // The tip plane is kept on ParentControl, and its close button sends OnCloseTip to the
            // ParentControl object rather than to this page.
            control.tipPlane = Kit.Obj("TipPlane", panel);
            menu.tipAge = Kit.Obj("TipAge", control.tipPlane);
            menu.tipNet = Kit.Obj("TipNet", control.tipPlane);
            menu.tipDataLoading = Kit.Obj("TipDataLoading", control.tipPlane);
            Kit.Button("ButtonClose", control.tipPlane, control.gameObject, "OnCloseTip");

            menu.pyramidPlane = Kit.Obj("PyramidPlane", panel);
            menu.linePlane0 = Kit.Obj("LinePlane0", menu.pyramidPlane).transform;
            // linePlane0 and linePlane100 share x = -200 and sit at y = -150 and y = 150, so they
            // are 300 units apart vertically.
            menu.linePlane0.localPosition = new Vector3(-200, -150, 0);
            menu.linePlane100 = Kit.Obj("LinePlane100", menu.pyramidPlane).transform;
            menu.linePlane100.localPosition = new Vector3(-200, 150, 0);
            menu.multiple = 1;
            menu.panelPlane = new GameObject[5];
            // There are ten textures for five planes: slots 0 to 4 hold the att set and slots 5 to
            // 9 the med set. For example, i = 2 fills texturePlane[2] with attPlane2 and
            // texturePlane[7] with medPlane2.
            menu.texturePlane = new Texture2D[10];
            for (int i = 0; i < 5; i++)
            {
                menu.panelPlane[i] = Kit.Obj("Plane" + i, menu.pyramidPlane);
                // Each band plane gets a MeshRenderer, since it is drawn with the textures loaded
                // here rather than as an NGUI sprite.
                menu.panelPlane[i].AddComponent<MeshRenderer>();
                menu.texturePlane[i] = Kit.Art("attPlane" + i);
                menu.texturePlane[i + 5] = Kit.Art("medPlane" + i);
            }
            menu.parentLine = Kit.Obj("ParentLine", menu.pyramidPlane).transform;
            menu.dian = Kit.Sprite("Dian", menu.pyramidPlane, "dian");
            menu.lbTitle = Kit.Label("LabelTitle", menu.pyramidPlane);
            menu.lbPercent = Kit.Label("LabelPercent", menu.pyramidPlane);
        }
    }
}
