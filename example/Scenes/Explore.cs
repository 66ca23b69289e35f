// The "ExploreMode" scene: menu, AR explore, digital mode, viewer, placemat, options, videos, purchase.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Vuforia;

namespace Scenes
{
    public static partial class Explore
    {
        // The scene's key objects, for the other builders of this scene (Explore*.cs).
        internal static Transform UiRoot, Hud, HudPlacemat, InteractablesH, Chart, PlacematTarget, VRWorld, VRInner;
        /// <summary>
        /// These are set while Build runs. Being static, they hold the newest scene's objects after
        /// each build. The partial builders run after BuildPlacemat, so they can read all of them.
        /// </summary>
        internal static Camera UiCamera, ARCamera;
        internal static MainController Main;
        internal static SystemMetaData Meta;
        internal static GameObject Menu, VRHud, LabelsButton, InfoButton;
        internal static UIPanel MenuPanel, ExplorePanel, VRPanel, CreditsPanel, OptionsPanel;
        internal static ViewerManager Viewer;
        internal static GyroCameraController Gyro;
        internal static PlacematController Placemat;
        internal static PlacematTrackerBehaviour PlacematTracker;
        internal static LanguageAssets Languages;

        /// <summary>
        /// A partial method with no implementing part is legal C#. Its call in Build then does
        /// nothing, and that part of the scene is not built.
        /// </summary>
        static partial void BuildVR();
        static partial void BuildViewer();
        static partial void BuildLanguages();
        static partial void BuildUnlock();
        static partial void BuildOptions();
        static partial void BuildSmall();

        /// <summary>
        /// Parallel to ZoomMethods: zoom dropdown item i shows key i and sends method i, so the two
        /// arrays must keep the same length and order.
        /// </summary>
        static readonly string[] ZoomKeys = { "zoom_whole", "zoom_head", "zoom_torso", "zoom_arm", "zoom_leg" };
        static readonly string[] ZoomMethods = { "ChooseBody", "ChooseHead", "ChooseTorso", "ChooseArm", "ChooseLeg" };
        // AnatomyUIDropdown.ChooseSystem's index order.
        static readonly string[] SystemKeys = { "nervous_title", "lymphatic_title", "reu_title", "skin_title", "muscular_title", "cardio_title", "skeletal_title", "respiratory_title", "digestive_title", "human_body" };
        // PlacematController.nodeDataObjects order.
        static readonly string[] NodeKeys = { "nervous_title", "digestive_title", "respiratory_title", "cardio_title", "lymphatic_title", "muscular_title", "skin_title", "reu_title", "skeletal_title", "human_body" };

        public static void Build()
        {
            var mgo = Make.Obj("MainController");
            var m = Main = mgo.AddComponent<MainController>();
            mgo.AddComponent<AudioSource>();
            // A second AudioSource on a child, kept apart from the one on the controller itself.
            m.tapSound = Make.Obj("TapSound", mgo.transform).AddComponent<AudioSource>();
            m.malePrefabs = Prefabs.Names("Male");
            m.femalePrefabs = Prefabs.Names("Female");
            var managers = Make.Obj("Managers");
            Languages = managers.AddComponent<LanguageAssets>();
            Languages.subDictionaryKey = "menu";
            managers.AddComponent<NodeDescriptors>();
            managers.AddComponent<FingerGestures>();

            // Order matters here. BuildWorld makes the pivot that BuildSystem puts the model
            // under. BuildSystem sets Meta before BuildUi makes it the Labels button's target.
            // BuildUi makes ExplorePanel before BuildPlacemat looks up its help texts.
            BuildWorld(m);
            BuildSystem(m);
            BuildUi(m);
            BuildPlacemat(m);
            // This can only be set once BuildPlacemat has made Placemat.
            Meta.pc = Placemat;

            BuildViewer();
            BuildLanguages();
            BuildUnlock();
            BuildVR();
            BuildOptions();
            BuildSmall();
        }

        static UILabel Text(string name, Transform p, string key, float x = 0, float y = 0)
        {
            // The label starts out showing its key, with a LanguageLabel holding the same key
            // added beside it.
            var l = Make.Label(name, p, key, x, y);
            l.gameObject.AddComponent<LanguageLabel>().key = key;
            return l;
        }

        static UIButton Btn(string name, Transform p, float x, float y, MonoBehaviour target, string method, string key = null, float w = 160, float h = 50)
        {
            // A child "Label" is added only when a key is given, so a null key makes a bare
            // button, as GyroButton is. Default size is 160 by 50.
            var b = Make.Button(name, p, x, y, target, method, w, h);
            if (key != null) Text("Label", b.transform, key);
            return b;
        }

        // An image target 10 units ahead of the AR camera: its local y faces the camera, its z is up.
        static Transform Target(string name)
        {
            var t = Make.Obj(name, null, 0, 0, 10);
            t.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            t.AddComponent<TrackableBehaviour>();
            t.AddComponent<ChartTrackableEventHandler>();
            return t.transform;
        }

        static void BuildWorld(MainController m)
        {
            var cam = Make.Obj("ARCamera");
            cam.tag = "MainCamera";
            // ARCamera is tagged MainCamera, so Host.CameraShowing tries it first when looking for
            // a camera that shows a point.
            ARCamera = m.ARCamera = cam.AddComponent<Camera>();

            Chart = Target("Chart");
            var std = m.standardARObjects = Make.Obj("StandardAR", Chart);
            var st = std.transform;
            // 13 system areas: 0-9 in two columns, 10-12 extra areas of systems 4, 6 and 9.
            m.chartInteractionColliders = new GameObject[13];
            m.chartInteractionFadeButtons = new GameObject[13];
            for (int i = 0; i < 13; i++)
            {
                // Areas 0-4 run down the left column at x -8 and 5-9 down the right at x 8, with z
                // from 4 to -4 in steps of 2, so area 7 is at (8, 0, 0). Area 10 is at (-5.5, 0,
                // -2), 11 at (5.5, 0, 2) and 12 at (5.5, 0, -2).
                var p = i < 10 ? new Vector3(i < 5 ? -8 : 8, 0, 4 - 2 * (i % 5)) : new Vector3(i == 10 ? -5.5f : 5.5f, 0, i == 11 ? 2 : -2);
                m.chartInteractionColliders[i] = Make.Obj("Area" + i, st, p.x, p.y, p.z);
                Make.Box(m.chartInteractionColliders[i], 2, 0.1f, 1.2f);
                // Each fade button starts inactive, 0.05 above its area.
                m.chartInteractionFadeButtons[i] = Make.Obj("Fade" + i, st, p.x, 0.05f, p.z, false);
                m.chartInteractionFadeButtons[i].AddComponent<Renderer>();
            }
            var closed = Make.Obj("ClosedColliders", st);
            m.openChartCollider = Make.Obj("OpenChart", closed.transform);
            Make.Box(m.openChartCollider, 6, 0.1f, 8);
            var open = Make.Obj("OpenColliders", st, active: false);
            Make.Box(Make.Obj("Backdrop", open.transform, 0, -0.3f, 0), 6, 0.1f, 8);
            // Index 0 is the closed set, which starts active; index 1 is the open set, which
            // starts inactive and holds a backdrop 0.3 below.
            m.chartColliders = new[] { closed, open };
            GameObject Hinge(string n, float x)
            {
                var h = Make.Obj(n, st, x);
                // The door sits halfway back toward the centre. The left hinge at x -3 puts its
                // door at local 1.5, world -1.5; the right hinge's door ends at 1.5.
                Make.Obj("Door", h.transform, -x / 2).AddComponent<Renderer>();
                return h;
            }
            m.digitalChartLeftHinge = Hinge("LeftHinge", -3);
            m.digitalChartRightHinge = Hinge("RightHinge", 3);
            m.mistParticles = Make.Obj("Mist", st);
            m.mistParticles.AddComponent<ParticleSystem>();
            m.openChartLabel = Text("OpenLabel", st, "chart_open").gameObject;
            m.openChartLabel.transform.localPosition = new Vector3(0, 0.1f, -4.6f);
            m.ARFinger = Make.Obj("ARFinger", st, -6.4f, 0.3f, 4);
            m.fingerRenderers = new[] { Make.Obj("Finger", m.ARFinger.transform).AddComponent<Renderer>() };
            var pivot = m.augmentedObjectPivot = Make.Obj("ARPivot", st).transform;
            // The start and end markers sit 0.5 below and 2 above the pivot.
            m.interactableStartPos = Make.Obj("StartPos", pivot, 0, -0.5f, 0).transform;
            m.interactableEndPos = Make.Obj("EndPos", pivot, 0, 2, 0).transform;

            // Digital mode: the model under its pivot, the camera orbiting it on the gyro rig.
            VRWorld = Make.Obj("VRWorld", null, -1000).transform;
            m.digitalObjectPivot = Make.Obj("DigitalPivot", VRWorld).transform;
            m.vrPivotToggle = Make.Obj("PivotRing", VRWorld, 0, -2.2f, 0, false);
            m.vrBackground = Make.Obj("Background", VRWorld, 0, 0, 30);
            m.vrBackground.AddComponent<Renderer>();
            m.CaveModeCameraPivot = Make.Obj("CaveModeCameraPivot", VRWorld, 0, -0.35f).transform;
            m.VRGyroController = Make.Obj("VRGyroController", m.CaveModeCameraPivot);
            m.VRGyroController.AddComponent<GyroController>();
            VRInner = Make.Obj("CInner", m.VRGyroController.transform).transform;
            Make.Obj("Forward", VRInner);
            m.VRCameraZoomFar = Make.Obj("ZoomFar", VRInner, 0, 0, -12).transform;
            m.VRCameraZoomClose = Make.Obj("ZoomClose", VRInner, 0, 0, -4).transform;
            // Starts disabled, at ZoomFar's distance of -12.
            m.VRCamera = Make.Obj("VRCamera", VRInner, 0, 0, -12).AddComponent<Camera>();
            m.VRCamera.enabled = false;
        }

        /// <summary>
        /// Makes one transform per Prefabs.Parts entry and multiplies both position and scale by f,
        /// so the two VR sets lie 1.1 and 1.05 times as far out, and as large, as the AR set.
        /// </summary>
        static Transform[] Zooms(string name, Transform parent, float f)
        {
            var holder = Make.Obj(name, parent).transform;
            var r = new Transform[Prefabs.Parts.Length];
            for (int i = 0; i < Prefabs.Parts.Length; i++)
            {
                r[i] = Make.Obj(Prefabs.Parts[i], holder).transform;
                r[i].localPosition = Prefabs.ZoomPos[i] * f;
                r[i].localScale = Vector3.one * Prefabs.ZoomScale[i] * f;
            }
            return r;
        }

        // SystemMetaData with the male skeletal model the app starts on and every label set.
        static void BuildSystem(MainController m)
        {
            // SystemMetaData sits 0.5 below the AR pivot, the same height as StartPos.
            var go = m.systemDataTransform = Make.Obj("SystemMetaData", m.augmentedObjectPivot, 0, -0.5f, 0);
            var meta = Meta = go.AddComponent<SystemMetaData>();
            var t = go.transform;
            meta.objectPositioner = Make.Obj("Positioner", t);
            meta.currentObject = Prefabs.Model(Prefabs.Names("Male")[7], meta.objectPositioner.transform);
            meta.objectZooms = new GameObject[Prefabs.Parts.Length];
            // The zoom objects are the model's first Parts.Length children, in order, so the model
            // needs at least that many children.
            for (int i = 0; i < Prefabs.Parts.Length; i++) meta.objectZooms[i] = meta.currentObject.transform.GetChild(i).gameObject;
            meta.ZoomPositionsAR = Zooms("ZoomAR", t, 1);
            meta.ZoomPositionsVR_Male = Zooms("ZoomVRMale", t, 1.1f);
            meta.ZoomPositionsVR_Female = Zooms("ZoomVRFemale", t, 1.05f);
            meta.tutorialFinger = Player.Prefabs["TutorialFinger"];
            meta.labelHolder = Make.Obj("LabelHolder", t, active: false);

            // Label sets in SystemMetaData's field order, which is the allLabels order
            // ViewerVideoNotification reads (1/5 nervous, 16 respiratory, 22/26 muscle, 29-34 cardio, 39/43 skeletal).
            var all = new List<GameObject>();
            GameObject[] LabelSets(string name, string sets)
            {
                // Sets are split on '|'. With more than one set, set i is named after
                // Prefabs.Parts[i + 1] minus its first three characters, so Parts[0] names none. A
                // single set keeps the plain name. Each set is also appended to all, in call
                // order.
                var parts = sets.Split('|');
                var r = new GameObject[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    r[i] = LabelSet(meta.labelHolder.transform, parts.Length > 1 ? name + "_" + Prefabs.Parts[i + 1].Substring(3) : name, parts[i]);
                    all.Add(r[i]);
                }
                return r;
            }
            // '|' separates the per-part sets and spaces separate the label keys within one set;
            // the last two lymph sets both hold only LymphNodes.
            const string nerv = "Brain|SpinalCord|RadialNerve|SciaticNerve", lymph = "Tonsils|Spleen|LymphNodes|LymphNodes",
                muscle = "Masseter|Deltoid|Biceps Triceps|Quadriceps", cardio = "Carotid|Heart Aorta|BrachialArtery|FemoralArtery",
                skel = "Skull|Ribs Spine|Humerus|Femur Pelvis";
            meta.maleNervousLabels = LabelSets("MaleNervous", nerv);
            meta.femaleNervousLabels = LabelSets("FemaleNervous", nerv);
            meta.maleLymphLabels = LabelSets("MaleLymph", lymph);
            meta.femaleLymphLabels = LabelSets("FemaleLymph", lymph);
            // Single-set groups take element 0.
            meta.respiratoryLabels = LabelSets("Respiratory", "Lungs Trachea Diaphragm")[0];
            meta.maleURELabels = LabelSets("MaleURE", "Kidney Bladder")[0];
            meta.femaleURELabels = LabelSets("FemaleURE", "Kidney Bladder")[0];
            meta.maleMuscleLabels = LabelSets("MaleMuscle", muscle);
            meta.femaleMuscleLabels = LabelSets("FemaleMuscle", muscle);
            meta.maleCardioLabels = LabelSets("MaleCardio", cardio);
            meta.femaleCardioLabels = LabelSets("FemaleCardio", cardio);
            meta.integumetaryLabels = LabelSets("Integumentary", "Skin")[0];
            meta.maleSkeletalLabels = LabelSets("MaleSkeletal", skel);
            meta.femaleSkeletalLabels = LabelSets("FemaleSkeletal", skel);
            meta.digestiveLabels = LabelSets("Digestive", "Stomach Liver SmallIntestine")[0];
            // allLabels holds 45 sets in call order, male nervous at 0-3 through digestive at 44.
            // Moving or adding a LabelSets call shifts every later index.
            meta.allLabels = all.ToArray();
        }

        // A label set: one tappable label Node per data.csv key "lbl_<name>".
        static GameObject LabelSet(Transform holder, string name, string keys)
        {
            // The set starts inactive. Its labels alternate left and right at x -1.6 and 1.6,
            // stepping 0.9 down in z: key 0 at z 1.5, key 1 at 0.6, key 2 at -0.3.
            var set = Make.Obj(name, holder, active: false);
            var ks = keys.Split(' ');
            for (int j = 0; j < ks.Length; j++)
            {
                var go = Make.Obj(ks[j], set.transform, j % 2 == 0 ? -1.6f : 1.6f, 0.3f, 1.5f - 0.9f * j);
                Make.Box(go, 1.4f, 0.1f, 0.4f);
                go.AddComponent<Node>();
                go.AddComponent<NodeDefinitionHelper>().key = "lbl_" + ks[j];
                // A space goes between each lowercase-uppercase pair and the whole is lowercased,
                // so "SmallIntestine" shows "small intestine".
                Make.Label("Text", go.transform, Regex.Replace(ks[j], "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant());
                Make.Sprite("Background", go.transform);
            }
            return set;
        }

        static void BuildUi(MainController m)
        {
            var root = Ui.Root("UI Root");
            var u = UiRoot = root.transform;
            // The first Camera found under the root that Ui.Root made.
            UiCamera = root.GetComponentInChildren<Camera>();

            // Main menu, in front of everything; its blocker stops taps reaching what lies behind.
            var menu = Menu = m.mainMenu = Make.Obj("MainMenu", u, 0, 0, -50);
            Make.Box(Make.Obj("Blocker", menu.transform, 0, 0, 1), 4000, 4000);
            // Only MainPanel starts active; the other panels are shown by handlers or by HideShow.
            UIPanel Panel(string n, bool on) => Make.Obj(n, menu.transform, active: on).AddComponent<UIPanel>();
            var main = MenuPanel = m.mainMenuPanel = Panel("MainPanel", true);
            var exp = ExplorePanel = m.loadingExplorePanel = Panel("ExplorePanel", false);
            var vrp = VRPanel = m.loadingVRPanel = Panel("VRPanel", false);
            var cred = CreditsPanel = m.creditsPanel = Panel("CreditsPanel", false);
            var opt = OptionsPanel = m.optionsPanel = Panel("OptionsPanel", false);
            // An empty show list, so the Start buttons hide the whole menu and show nothing.
            var none = new GameObject[0];
            Text("Title", main.transform, "menu_title", 0, 220);
            Btn("Explore", main.transform, 0, 80, m, "LoadExplore", "menu_explore", 360);
            Btn("Digital", main.transform, 0, 0, m, "LoadVR", "menu_digital", 360);
            Btn("Game", main.transform, 0, -80, m, "OpenGame", "menu_game", 360);
            // Options has no target, so HideShow alone swaps MainPanel for OptionsPanel; the
            // options Back button further down swaps them back.
            Make.HideShow(Btn("Options", main.transform, 0, -160, null, null, "menu_options", 360), new[] { main.gameObject }, opt.gameObject);
            Text("ChartHelp", exp.transform, "scan_chart", 0, 150);
            Text("PlacematHelp", exp.transform, "placemat_help", 0, 100);
            // Start both calls StartExplore and hides the menu.
            Make.HideShow(Btn("Start", exp.transform, 0, -60, m, "StartExplore", "menu_start"), new[] { menu }, none);
            Btn("Back", exp.transform, 0, -140, m, "BackToMenu", "btn_back");
            Text("Title", vrp.transform, "menu_digital", 0, 150);
            Make.HideShow(Btn("Start", vrp.transform, 0, -60, m, "StartDigital", "menu_start"), new[] { menu }, none);
            Btn("Back", vrp.transform, 0, -140, m, "BackToMenu", "btn_back");
            Text("Text", cred.transform, "credits_text", 0, 100);
            Btn("Back", cred.transform, 0, -140, m, "MenuFromCredits", "btn_back");
            Btn("Credits", opt.transform, 0, -60, m, "LoadCredits", "menu_credits");
            Make.HideShow(Btn("Back", opt.transform, 0, -140, null, null, "btn_back"), new[] { opt.gameObject }, main.gameObject);

            // Pause screen, behind the HUD: only its override (hidden in digital and viewer modes) blocks taps.
            m.pauseScreen = Make.Obj("PauseScreen", u, 0, 0, 50, false);
            var over = m.digitalPauseOverride = Make.Obj("Override", m.pauseScreen.transform);
            Make.Box(over, 4000, 4000);
            over.AddComponent<UISprite>();
            Text("Scan", over.transform, "scan_chart");

            // Both prompts start inactive.
            m.loadingPrompt = Make.Obj("LoadingPrompt", u, 0, 0, -60, false);
            Text("Text", m.loadingPrompt.transform, "loading");
            var unl = m.unlockedDigitalModePrompt = Make.Obj("UnlockedPrompt", u, 0, 0, -60, false);
            Text("Text", unl.transform, "unlock_done", 0, 60);

            // Standard HUD: back and menu, the system label and the interactables shown while the chart is open.
            var hud = m.HUD_Standard = Make.Obj("HUD", u, active: false);
            Hud = hud.transform;
            Btn("Back", Hud, -570, 320, m, "SelectBack", "btn_back", 120);
            // Menu reuses BackToMenu, the same handler as the loading panels' Back buttons.
            Btn("Menu", Hud, -430, 320, m, "BackToMenu", "menu_home", 120);
            m.backgroundToggle = new[] { Make.Sprite("Overlay", Hud).gameObject };
            // The landscape and portrait holders each get their own system label and
            // interactables; only the landscape holder starts active.
            var layout = Make.Obj("Layout", Hud).AddComponent<ToggleLandscapePortraitAssets>();
            layout.landscapeAssets = Make.Obj("Landscape", layout.transform);
            layout.portraitAssets = Make.Obj("Portrait", layout.transform, active: false);
            m.currentSystemLabel = Make.Label("SystemLabel", layout.landscapeAssets.transform, "", 0, 320);
            m.currentSystemLabelPortrait = Make.Label("SystemLabel", layout.portraitAssets.transform, "", 0, 560);
            var ih = InteractablesH = (m.interactablesH = Make.Obj("InteractablesH", layout.landscapeAssets.transform, active: false)).transform;
            var iv = (m.interactablesV = Make.Obj("InteractablesV", layout.portraitAssets.transform, active: false)).transform;
            // Index 0 is the zoom dropdown and index 1 the system dropdown; both live only in the
            // landscape interactables.
            m.dropDowns = new[] { Dropdown("ZoomDropdown", ih, -450, -20, ZoomKeys, false), Dropdown("SystemDropdown", ih, -250, 230, SystemKeys, true) };
            // The button calls "Select" plus the name, e.g. SelectMale, with the lowercased key
            // "male", and its sprite is returned. In each pair, index 0 is landscape and 1
            // portrait.
            UISprite Sex(Transform p, string n, float x, float y) => Btn(n, p, x, y, m, "Select" + n, n.ToLowerInvariant(), 110).GetComponent<UISprite>();
            m.maleButton = new[] { Sex(ih, "Male", 150, -320), Sex(iv, "Male", -70, -560) };
            m.femaleButton = new[] { Sex(ih, "Female", 270, -320), Sex(iv, "Female", 70, -560) };
            // It targets Meta rather than the MainController, so ToggleLabels runs on
            // SystemMetaData.
            var labels = Btn("Labels", ih, 390, -320, Meta, "ToggleLabels", "labels", 110);
            labels.gameObject.AddComponent<LabelsToggle>();
            LabelsButton = labels.gameObject;
            InfoButton = Btn("Info", ih, 510, -320, m, "SelectCurrentSystem", "info", 110).gameObject;

            // The viewer's objects MainController and SystemMetaData use; the pivot holds the model on the UI layer.
            var vw = Make.Obj("Viewer", u, 0, 0, -30, false);
            var v = Viewer = m.theViewer = vw.AddComponent<ViewerManager>();
            vw.AddComponent<AudioSource>();
            // The chained assignments make the viewer's title and description labels the same ones
            // that MainController's viewer fields refer to.
            v.titleLabels = new[] { m.viewerTitleLabel = Make.Label("Title", vw.transform, "", 320, 250) };
            v.pronounciationLabels = new[] { Make.Label("Pronunciation", vw.transform, "", 320, 200) };
            v.descriptionLabels = new[] { m.viewerContentLabel = Make.Label("Description", vw.transform, "", 320, 80) };
            v.tutorialH = Make.Obj("TutorialH", vw.transform, 0, -250);
            v.tutorialV = Make.Obj("TutorialV", vw.transform, 0, -250, 0, false);
            Btn("Close", vw.transform, 570, 320, v, "CloseViewer", "btn_back", 120);
            // The pivot sits at z 1000, and the scaler below repeats the targets' -90 degree turn
            // about x.
            var vp = Make.Obj("ViewerPivot", vw.transform, 0, 0, 1000);
            var pbs = v.pivotPositoner = vp.AddComponent<PositionByScreen>();
            // PositionByScreen sets the pivot on both x and y.
            pbs.setX = pbs.setY = true;
            m.viewerPivot = vp.transform;
            m.viewerPanner = Make.Obj("PanObject", vp.transform).transform;
            m.viewerScaler = Make.Obj("ScaleAdjuster", m.viewerPanner).transform;
            m.viewerScaler.localRotation = Quaternion.Euler(-90, 0, 0);

            // Digital-mode HUD: the move prompt and the d-pad of GyroCameraController.
            VRHud = Make.Obj("VRHUD", u, active: false);
            m.VRModeHUD = new[] { VRHud };
            m.VRMovePrompt = Text("MovePrompt", VRHud.transform, "gyro_prompt", 0, 200).gameObject;
            m.VRMovePrompt.SetActive(false);
            var dpad = Make.Obj("DPad", VRHud.transform);
            var g = Gyro = dpad.AddComponent<GyroCameraController>();
            g.cInner = VRInner.gameObject;
            g.controller = m.VRGyroController.GetComponent<GyroController>();
            g.theViewer = vw;
            GameObject Pad(string n, float x, float y, bool on)
            {
                var p = Make.Obj(n, dpad.transform, x, y, 0, on);
                Make.Box(p, 180, 180);
                return p;
            }
            // DPadH starts active and DPadV inactive; the d-pad arrays keep that order, H first.
            var ph = Pad("DPadH", -500, -180, true);
            var pv = Pad("DPadV", 0, -450, false);
            g.dPadCollider = new[] { ph, pv };
            g.dPadBackground = new UIWidget[] { ph.AddComponent<UISprite>(), pv.AddComponent<UISprite>() };
            g.dPadDongle = new[] { Make.Sprite("Dongle", ph.transform), Make.Sprite("Dongle", pv.transform) };
            // With no key the gyro button has no label. The same object is also the
            // MainController's enableGyroButton.
            var gb = Btn("GyroButton", VRHud.transform, -500, -20, g, "EnableGyro", null, 120);
            g.GyroButton = new[] { gb.gameObject };
            m.enableGyroButton = gb.gameObject;
        }

        // An NGUI dropdown: the header slides between its closed (bottom) and open positions; items below it.
        static AnatomyUIDropdown Dropdown(string name, Transform p, float x, float openY, string[] keys, bool system)
        {
            // The header and the Closed marker both sit at y -320, and the open marker at openY.
            const float closedY = -320;
            var go = Make.Obj(name, p, x, closedY);
            Make.Box(go, 160, 40);
            go.AddComponent<AudioSource>();
            var d = go.AddComponent<AnatomyUIDropdown>();
            d.myBackground = go.AddComponent<UISprite>();
            d.backgroundColor = new Color32(90, 90, 90, 255);
            d.isSystemDropdown = system;
            // The markers are siblings of the header under p, so they stay put while the header
            // moves.
            d.downPosition = Make.Obj(name + "Closed", p, x, closedY).transform;
            d.upPosition = Make.Obj(name + "Open", p, x, openY).transform;
            d.arrowIndicator = Make.Sprite("Arrow", go.transform, 65).gameObject;
            d.mFinger = Make.Sprite("Finger", go.transform, 0, 40).gameObject;
            // Only the zoom dropdown gets a disabler sprite.
            if (!system) d.dropdownDisabler = Make.Sprite("Enabled", go.transform).gameObject;
            int n = keys.Length;
            d.currentSelectionIcons = new GameObject[n];
            d.selectionLabels = new GameObject[n];
            d.selectionSprites = new UISprite[n];
            for (int i = 0; i < n; i++)
            {
                d.currentSelectionIcons[i] = Make.Sprite("Icon" + i, go.transform, -65).gameObject;
                d.selectionLabels[i] = Text("Selected" + i, go.transform, keys[i]).gameObject;
                // Items hang 50 apart below the header, item i at y -50 × (i + 1), with Close one
                // step further. With 5 zoom keys the items run from -50 to -250 and Close sits at
                // -300.
                var item = Make.Obj("Item" + i, go.transform, 0, -50 * (i + 1));
                Make.Box(item, 160, 40);
                d.selectionSprites[i] = item.AddComponent<UISprite>();
                Text("Label", item.transform, keys[i]);
                // System items send ChooseSystem with their index i; zoom items send
                // ZoomMethods[i] through UIButtonMessage.
                if (system)
                {
                    var s = item.AddComponent<SendMessageWithInt>();
                    s.messageObject = go;
                    s.messageToSend = "ChooseSystem";
                    s.intToSend = i;
                }
                else Make.Message(item, go, ZoomMethods[i]);
            }
            var close = Make.Obj("Close", go.transform, 0, -50 * (n + 1));
            Make.Box(close, 160, 40);
            // Close sends CloseDropdowns to the header.
            Make.Message(close, go, "CloseDropdowns");
            return d;
        }

        // The placemat: its image target, the ten system nodes, the start trigger and doors, and its HUD.
        static void BuildPlacemat(MainController m)
        {
            PlacematTarget = Target("Placemat");
            var tracker = PlacematTracker = PlacematTarget.gameObject.AddComponent<PlacematTrackerBehaviour>();
            // The help texts are found by name in ExplorePanel, so BuildUi must have run first and
            // the names "ChartHelp" and "PlacematHelp" must match there.
            tracker.standardObjects = new[] { ExplorePanel.transform.Find("ChartHelp").gameObject };
            tracker.placematObjects = new[] { ExplorePanel.transform.Find("PlacematHelp").gameObject };
            // The placemat content starts inactive under the placemat target.
            var ar = m.placematARObjects = Make.Obj("PlacematAR", PlacematTarget, active: false);
            var pc = Placemat = ar.AddComponent<PlacematController>();
            pc.nodeDataObjects = new List<Node>();
            for (int i = 0; i < Prefabs.Nodes.Length; i++)
            {
                // Nodes reuse the chart's ten-area layout: 0-4 on the left at x -8, 5-9 on the
                // right at x 8.
                var n = Make.Obj(Prefabs.Nodes[i], ar.transform, i < 5 ? -8 : 8, 0, 4 - 2 * (i % 5));
                Make.Box(n, 2, 0.1f, 1.2f);
                n.AddComponent<PlacematCollider>();
                n.AddComponent<NodeDefinitionHelper>().key = Prefabs.Nodes[i];
                pc.nodeDataObjects.Add(n.AddComponent<Node>());
            }
            // Reorders the nodes so that systemNodes[j] is the node at the j-th number in the
            // list: systemNodes[1] is node 4 and systemNodes[8] is node 1.
            m.systemNodes = Array.ConvertAll(new[] { 0, 4, 2, 7, 5, 3, 6, 8, 1, 9 }, k => pc.nodeDataObjects[k]);
            pc.systemParent = Make.Obj("SystemParent", ar.transform, 0, 1, 0).transform;
            pc.pointer = Make.Obj("Pointer", ar.transform, 0, 2, 4);
            pc.startTrigger = Make.Obj("StartTrigger", ar.transform);
            Make.Box(pc.startTrigger, 5, 0.1f, 3);
            pc.door1 = Make.Obj("Door1", ar.transform, -1).transform;
            pc.door2 = Make.Obj("Door2", ar.transform, 1).transform;

            var hp = m.HUD_Placemat = Make.Obj("HUDPlacemat", UiRoot, active: false);
            HudPlacemat = hp.transform;
            // The start prompt starts visible and the loading screen hidden.
            pc.startTriggerPrompt = Text("StartPrompt", HudPlacemat, "placemat_start", 0, 250).gameObject;
            pc.loadingScreen = Text("Loading", HudPlacemat, "loading").gameObject;
            pc.loadingScreen.SetActive(false);
            var ui = (pc.interactiveUI = Make.Obj("Interactive", HudPlacemat)).transform;
            pc.infoPanel_SystemLabel = Make.Label("InfoLabel", ui, "", 0, 320);
            // Each placemat button gets a sprite child with the given name. BackgroundOf looks for
            // a child named "Background", so it suits only buttons made with that name.
            UIButton PlacematButton(string n, Transform p, float x, float y, string child, string key)
            {
                var b = Btn(n, p, x, y, null, null, key, 110, 45);
                Make.Sprite(child, b.transform);
                return b;
            }
            UIWidget BackgroundOf(UIButton b) => b.transform.Find("Background").GetComponent<UIWidget>();
            pc.systemButtons = new List<UIButton>();
            pc.systemDropdownButtons = new List<UIButton>();
            pc.systemDropdownBackgrounds = new List<UIWidget>();
            pc.systemToggleIcons = new List<GameObject>();
            pc.systemToggleLabels = new List<GameObject>();
            var sdd = Make.Obj("SystemChoices", ui).transform;
            var shown = Make.Obj("Shown", ui, 0, 280).transform;
            for (int i = 0; i < NodeKeys.Length; i++)
            {
                // Each system gets a side button at x -580 and a dropdown choice at -440, both
                // named "Sys" plus i under different parents, 55 apart from y 270 down to -225.
                pc.systemButtons.Add(PlacematButton("Sys" + i, ui, -580, 270 - 55 * i, "Icon", NodeKeys[i]));
                var b = PlacematButton("Sys" + i, sdd, -440, 270 - 55 * i, "Background", NodeKeys[i]);
                pc.systemDropdownButtons.Add(b);
                pc.systemDropdownBackgrounds.Add(BackgroundOf(b));
                pc.systemToggleIcons.Add(Make.Sprite("SysIcon" + i, shown, -60).gameObject);
                pc.systemToggleLabels.Add(Text("SysLabel" + i, shown, NodeKeys[i]).gameObject);
            }
            pc.zoomButtons = new List<UIButton>();
            pc.zoomDropdownButtons = new List<UIButton>();
            pc.zoomDropdownBackgrounds = new List<UIWidget>();
            pc.zoomToggleIcons = new List<GameObject>();
            pc.zoomToggleLabels = new List<GameObject>();
            pc.zoomPanel = Make.Obj("ZoomPanel", ui);
            var zdd = Make.Obj("ZoomChoices", ui);
            for (int i = 0; i < ZoomKeys.Length; i++)
            {
                // The zoom buttons mirror this on the right at x 580 and 440, from y 200 down to
                // -20; their toggle icons and labels sit 30 below the system ones under Shown.
                pc.zoomButtons.Add(PlacematButton("Zoom" + i, pc.zoomPanel.transform, 580, 200 - 55 * i, "Background", ZoomKeys[i]));
                var b = PlacematButton("Zoom" + i, zdd.transform, 440, 200 - 55 * i, "Background", ZoomKeys[i]);
                pc.zoomDropdownButtons.Add(b);
                pc.zoomDropdownBackgrounds.Add(BackgroundOf(b));
                pc.zoomToggleIcons.Add(Make.Sprite("ZoomIcon" + i, shown, -60, -30).gameObject);
                pc.zoomToggleLabels.Add(Text("ZoomLabel" + i, shown, ZoomKeys[i], 0, -30).gameObject);
            }
            pc.placematBodySystems = Make.Obj("BodyParts", ui).AddComponent<AnatomyUIPlacemat>();
            // The body-part choices are the zoom choice holder.
            pc.placematBodySystems.bodyPartChoices = new[] { zdd };
            pc.maleButton = PlacematButton("Male", ui, 430, -320, "Background", "male");
            pc.femaleButton = PlacematButton("Female", ui, 540, -320, "Background", "female");
            pc.maleButtonDropdown = PlacematButton("MaleChoice", ui, 430, -260, "Background", "male");
            pc.femaleButtonDropdown = PlacematButton("FemaleChoice", ui, 540, -260, "Background", "female");
            var cad = PlacematButton("Cadaver", ui, -120, -320, "Background", "cadaver");
            // PlacematButton passes no target, so this ToggleCadaver delegate is the button's only
            // click handler.
            cad.onClick.Add(new EventDelegate(pc, "ToggleCadaver"));
            pc.cadaverButtonBG = BackgroundOf(cad);
            var tg = Make.Obj("LabelsToggle", ui, 0, -320);
            Make.Box(tg, 110, 45);
            tg.AddComponent<UISprite>();
            var toggle = tg.AddComponent<UIToggle>();
            // The labels toggle starts on and calls ToggleLabels on each change.
            toggle.startsActive = true;
            toggle.onChange.Add(new EventDelegate(pc, "ToggleLabels"));
            Text("Label", tg.transform, "labels");
            // This Info button goes to PlacematController, not MainController.
            Btn("Info", ui, 120, -320, pc, "SelectCurrentSystem", "info", 110);
        }
    }
}
