// The "GameMode" scene: the quiz. Pieces on the chart fly to the body; windows, AR targets, pause screen, camera focus.
using UnityEngine;
using Vuforia;

namespace Scenes
{
    /// <summary>
    /// Builds the quiz scene in one pass: it creates objects and wires them into the fields of a
    /// single GameMode component. Nothing here runs during play.
    /// </summary>
    public static class Game
    {
        public static void Build()
        {
            var u = Ui.Root("UI Root").transform;
            // GameMode is created first because the local helpers and the buttons below name it as
            // the receiver of StartOver, QuitToMainMenu and NewQuestion.
            var gm = Make.Obj("GameMode").AddComponent<GameMode>();

            // The screens and windows.
            GameObject Panel(string name, Transform parent, string title = null, bool active = false)
            {
                // Windows start inactive unless asked otherwise. A null title gives a bare
                // container, as for Playing, Winning and Auth.
                var w = Make.Obj(name, parent, 0, 0, 0, active);
                if (title == null) return w;
                var ll = Make.Label("Title", w.transform, title, 0, 120).gameObject.AddComponent<LanguageLabel>();
                // The label key comes from the window name: "GameOver" gives "game_gameover" and
                // "Correct" gives "game_correct".
                ll.key = "game_" + name.ToLowerInvariant();
                ll.useOriginalForEnglish = true;
                return w;
            }
            void HideShowButton(string name, Transform parent, float x, float y, GameObject hide, GameObject show = null)
            {
                // When no show target is given, an empty array is passed rather than null. When
                // one is given, the button hides one object and shows the other, as Help and Back
                // do with KeyEntry and KeyHelp.
                Make.HideShow(Make.Button(name, parent, x, y), Make.Arr(hide), show != null ? Make.Arr(show) : new GameObject[0]);
            }
            void AgainAndQuit(Transform parent)
            {
                Make.Button("Again", parent, -110, -280, gm, "StartOver");
                Make.Button("Quit", parent, 110, -280, gm, "QuitToMainMenu");
            }

            // The HUD: question, progress and misses, in a wide and a tall layout.
            var hud = Make.Obj("HUD", u);
            // The Wide and Tall groups built below are looked up by name after the loop, so those
            // names must match the Find calls.
            var orient = hud.AddComponent<ToggleLandscapePortraitAssets>();
            var labels = new UILabel[2];
            var bars = new UIProgressBar[2];
            var thumbs = new Transform[2];
            var xs = new GameObject[2][];
            var fingers = new GameObject[2];
            // k 0 builds the wide layout, which starts active, and k 1 the tall one, which starts
            // hidden. Each array keeps that layout's copy at slot k, and both copies are handed to
            // gm at the end.
            for (int k = 0; k < 2; k++)
            {
                bool wide = k == 0;
                var g = Make.Obj(wide ? "Wide" : "Tall", hud.transform, 0, 0, 0, wide).transform;
                // The tall layout places the question at y 560 instead of 300, and its progress
                // bar mirrors that at -560 instead of -300.
                float top = wide ? 300 : 560;
                labels[k] = Make.Label("Question", g, "", 0, top);
                bars[k] = Make.Obj("Progress", g, wide ? -400 : -300, -top).AddComponent<UIProgressBar>();
                Make.Sprite("Foreground", bars[k].transform);
                thumbs[k] = Make.Sprite("Thumb", bars[k].transform).transform;
                xs[k] = new GameObject[3];
                // Each layout gets three red X marks 60 apart and 60 below the question: x 450,
                // 510 and 570 when wide, 180, 240 and 300 when tall. All start hidden.
                for (int i = 0; i < 3; i++) xs[k][i] = Make.Sprite("RedX" + i, g, (wide ? 450 : 180) + 60 * i, top - 60).gameObject;
                foreach (var x in xs[k]) x.SetActive(false);
                fingers[k] = Make.Sprite("Finger", g, 60, wide ? -60 : -120).gameObject;
            }
            orient.landscapeAssets = hud.transform.Find("Wide").gameObject;
            orient.portraitAssets = hud.transform.Find("Tall").gameObject;

            // Playing and Loading are the only windows built active.
            var playing = Panel("Playing", u, null, true);
            // Both axes are handed to PositionByScreen, with screen fractions -0.5 and 0.5 and
            // offsets 80 and -60, in place of the fixed -560, 300.
            var quit = Make.Button("Quit", playing.transform, -560, 300, gm, "QuitToMainMenu").gameObject.AddComponent<PositionByScreen>();
            quit.setX = quit.setY = true;
            quit.positionByX = -0.5f;
            quit.offsetX = 80;
            quit.positionByY = 0.5f;
            quit.offsetY = -60;
            var pause = Make.Obj("Paused", u, 0, -250);
            var scanText = Make.Label("Text", pause.transform, "Point the camera at the chart to play in AR").gameObject.AddComponent<LanguageLabel>();
            scanText.key = "game_scan";
            scanText.useOriginalForEnglish = true;
            var scan = Make.Obj("Scanline", pause.transform);
            // The scanline's two ends sit 600 apart, at y 300 and -300. The Scanline child carries
            // the texture and serves as linePositioner.
            var scanline = pause.AddComponent<PauseScanline>();
            scanline.ping_Line = Make.Obj("Ping", pause.transform, 0, 300).transform;
            scanline.pong_Line = Make.Obj("Pong", pause.transform, 0, -300).transform;
            scanline.linePositioner = scan.transform;
            scanline.scanLine = scan.AddComponent<UITexture>();

            var correct = Panel("Correct", u, "Correct!");
            gm.hintLabelSystem = Make.Label("System", correct.transform, "", 0, 60);
            gm.hintLabelCorrect = Make.Label("Hint", correct.transform, "", 0, 0);
            var next = Make.Button("Next", correct.transform, 0, -280, gm, "NewQuestion");
            // Next sends NewQuestion to gm and also hides the Correct window through its own
            // HideShow component.
            next.gameObject.AddComponent<HideShow>().hideThese = Make.Arr(correct);

            var incorrect = Panel("Incorrect", u, "Try again");
            gm.hintLabelIncorrect = Make.Label("Hint", incorrect.transform, "", 0, 0);
            // OK only hides the Incorrect window; it sends nothing to gm.
            HideShowButton("OK", incorrect.transform, 0, -280, incorrect);

            var over = Panel("GameOver", u, "Game over");
            AgainAndQuit(over.transform);
            var winning = Panel("Winning", u);
            AgainAndQuit(winning.transform);
            var loading = Panel("Loading", u, "Loading", true);
            // Panel gave this title the key "game_loading"; it is replaced here with "loading".
            loading.transform.Find("Title").GetComponent<LanguageLabel>().key = "loading";

            // The unlock window (a banner at the top), opened by the placemat target on a device that is not authorized.
            var auth = Panel("Auth", u);
            Make.Label("Title", auth.transform, "Enter your key", 0, 260);
            // AuthCheck gets the code field, the entry and help groups and the input block. The
            // Submit, Buy and Restore buttons send their messages to it.
            var check = auth.AddComponent<AuthCheck>();
            var entry = Make.Obj("KeyEntry", auth.transform);
            var code = Make.Obj("Code", entry.transform, 0, 200);
            Make.Box(code, 300, 40);
            check.codeEntry = code.AddComponent<UIInput>();
            check.codeEntry.label = Make.Label("Label", code.transform, "");
            Make.Button("Submit", entry.transform, 0, 150, check, "OnCodeSubmit");
            Make.Button("Buy", entry.transform, -220, 100, check, "PurchaseKey");
            Make.Button("Restore", entry.transform, 0, 100, check, "RestoreKey");
            // KeyHelp starts hidden. Help swaps KeyEntry for KeyHelp, and Back swaps them back.
            var help = Make.Obj("KeyHelp", auth.transform, 0, 0, 0, false);
            Make.Label("Text", help.transform, "Your key is printed on the chart's packaging", 0, 200);
            HideShowButton("Help", entry.transform, 220, 100, entry, help);
            HideShowButton("Back", help.transform, 0, 100, help, entry);
            // A 4000 by 4000 box at z -5, built inactive and handed to AuthCheck as inputBlock.
            var block = Make.Obj("InputBlock", auth.transform, 0, 0, -5, false);
            Make.Box(block, 4000, 4000);
            check.inputBlock = block;
            check.keyHelp = help;
            check.keyEntry = entry;

            // The 3D world: the AR camera over the chart, the fixed game camera looking down at the board.
            var ar = Make.Obj("ARCamera", null, 45, 8, -9.5f);
            // The AR camera tilts 45 degrees down. The game camera looks straight down and carries
            // the MainCamera tag, so Camera.main finds it rather than the AR camera.
            ar.transform.localRotation = Quaternion.Euler(45, 0, 0);
            ar.AddComponent<Camera>();
            ar.AddComponent<AndroidCameraFocus>();
            var gameCam = Make.Obj("GameCamera", null, 45, 9.9f, -1.1f);
            gameCam.transform.localRotation = Quaternion.Euler(90, 0, 0);
            gameCam.tag = "MainCamera";
            Make.Obj("WorldTracking").AddComponent<HandleWorldTracking>();
            Make.Obj("FingerGestures").AddComponent<FingerGestures>();

            // ChartTrackableEventHandler looks up the TrackableBehaviour on its own object in
            // Start, so both components must sit on the same object.
            ChartTrackableEventHandler Target(string name)
            {
                var go = Make.Obj(name, null, 45, 0, 0);
                go.AddComponent<TrackableBehaviour>();
                return go.AddComponent<ChartTrackableEventHandler>();
            }
            var chart = Target("Chart");
            var placemat = Target("Placemat");
            // Both object lists are empty, and the auth window is passed as authCheck.
            var mat = placemat.gameObject.AddComponent<PlacematTrackerBehaviour>();
            mat.standardObjects = new GameObject[0];
            mat.placematObjects = new GameObject[0];
            mat.authCheck = auth;

            // The board hangs under the Chart target. PlayAnimationOnTrack gets the chart as its
            // tracker and the auth window as delayWhileActive.
            var board = Make.Obj("Board", chart.transform);
            board.AddComponent<Animation>();
            var intro = board.AddComponent<PlayAnimationOnTrack>();
            intro.tracker = chart;
            intro.delayWhileActive = auth;
            var playArea = Make.Obj("PlayArea", board.transform, 0, 0, -3);
            var body = Make.Obj("Body", board.transform, 0, 0, 1.5f);
            // WinArea shares PlayArea's spot at z -3 but starts hidden. Its DanceFloor is given
            // five colours.
            var winArea = Make.Obj("WinArea", board.transform, 0, 0, -3, false);
            var floor = winArea.AddComponent<DanceFloor>();
            floor.floorColors = Make.Arr(Color.red, Color.green, Color.blue, Color.yellow, Color.magenta);
            winArea.AddComponent<Renderer>();

            // Nine pieces in a 3x3 tray, each flying to its system, stacked as layers on the body.
            gm.bodyAnswers = new GameSystem[9];
            gm.bodySystems = new GameSystem[9];
            // Slot k holds system k + 1, so enum values 1 to 9 are used and 0 is skipped.
            // bodyAnswers[k] and bodySystems[k] always share the same system.
            for (int k = 0; k < 9; k++)
            {
                var s = (GameSystem.BodySystem)(k + 1);
                // Body layers stack 0.01 apart: k 0 sits at y 0 and k 8 at y 0.08.
                var target = Make.Obj(s.ToString(), body.transform, 0, 0.01f * k, 0).AddComponent<GameSystem>();
                target.system = s;
                // The tray is a 3 by 3 grid with 1.4 spacing. k % 3 picks x from -1.4, 0 and 1.4,
                // and k / 3 picks z from 1.4, 0 and -1.4; for example, k 5 gives x 1.4 and z 0.
                var piece = Make.Obj(s.ToString(), playArea.transform, (k % 3 - 1) * 1.4f, 0, (1 - k / 3) * 1.4f);
                Make.Box(piece, 1.2f, 0.3f, 1.2f);
                var answer = piece.AddComponent<GameSystem>();
                answer.system = s;
                // tweenTarget links each tray piece to the body layer of the same system.
                answer.tweenTarget = target.gameObject;
                gm.bodyAnswers[k] = answer;
                gm.bodySystems[k] = target;
            }

            var pauseScreen = Make.Obj("PauseScreen").AddComponent<GamePauseScreen>();
            // The pause screen watches both targets and toggles the Paused object.
            pauseScreen.trackers = Make.Arr(chart, placemat);
            pauseScreen.pauseScreenToggle = pause;

            // The sounds and the two music clips (no audio data here: placeholder clips).
            AudioSource Sfx(string name)
            {
                var a = Make.Obj(name, gm.transform).AddComponent<AudioSource>();
                // Each sound gets its own AudioSource under GameMode, with a new AudioClip that
                // has only its name set.
                a.clip = new AudioClip { name = name };
                return a;
            }
            gm.SFX_buzzer = Sfx("SFX_buzzer");
            gm.SFX_cheering = Sfx("SFX_cheering");
            gm.SFX_correct = Sfx("SFX_correct");
            gm.SFX_woosh = Sfx("SFX_woosh");
            gm.BGM_standard = new AudioClip { name = "BGM_standard" };
            gm.BGM_winner = new AudioClip { name = "BGM_winner" };

            // Index 0 is the wide layout and index 1 the tall one. The question labels go to the W
            // and H fields, while the bars, thumbs and red Xs go to the H and V fields, in that
            // order.
            gm.questionLabelW = labels[0];
            gm.questionLabelH = labels[1];
            gm.gameProgressBarH = bars[0];
            gm.gameProgressThumbH = thumbs[0];
            gm.gameProgressBarV = bars[1];
            gm.gameProgressThumbV = thumbs[1];
            gm.redX_H = xs[0];
            gm.redX_V = xs[1];
            gm.fingerTutorials = fingers;
            gm.loadingScreen = loading;
            gm.correctWindow = correct;
            gm.incorrectWindow = incorrect;
            gm.gameOverWindow = over;
            gm.authWindow = auth;
            gm.playingScreen = playing;
            gm.winningScreen = winning;
            gm.playAreas = Make.Arr(playArea);
            gm.winAreas = Make.Arr(winArea);
            // The game camera's Camera component is added only here, as it is handed to gm.
            gm.gameCamera = gameCam.AddComponent<Camera>();
        }
    }
}
