/*
 * Plays the quiz scene through the test host. InGame() clicks Game on the menu, expects the
 * loading prompt at once and expects the GameMode scene five frames later. Right finds the body
 * answer whose system name matches the current hint text, and Wrong finds the first answer with
 * another system. Both are looked up on every use, so they follow each new question. Count counts
 * literal occurrences of a string in a run's log, escaping it for Regex, and Tray clicks a board
 * piece by name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
    const string Tray = "click Chart/Board/PlayArea/";
    static GameMode Gm => Host.Need<GameMode>("GameMode");
    static GameSystem Right => Gm.bodyAnswers.First(a => GameSystem.GetSystemName(a.system) == Gm.hintLabelSystem.text);
    static GameSystem Wrong => Gm.bodyAnswers.First(a => a.system != Right.system);
    static int Count(string log, string s) => Regex.Matches(log, Regex.Escape(s)).Count;

    static Host InGame()
    {
        var h = TestHost.AtMenu();
        h.Run("click UI Root/MainMenu/MainPanel/Game");
        Assert.True(MainController.i.loadingPrompt.activeSelf);
        h.Run("frames 5");
        Assert.Equal("GameMode", Player.CurrentScene);
        return h;
    }

    // Question and hint, the right piece flies to its system and the bar grows, a wrong one
    // buzzes and adds a red X, quit returns to the explore scene.
    [Fact]
    public void GameButtonOpensTheQuizWhereThePiecesAnswerIt()
    {
        var h = InGame();
        var gm = Gm;
        var right = Right;
        Assert.StartsWith("Which", gm.questionLabelW.text);
        Assert.StartsWith("Look for", gm.hintLabelCorrect.text);
        Assert.Equal(0.1f, gm.gameProgressBarH.value, 3);
        // A right piece is expected to play the woosh and show its tween target by 1.5 s, and the
        // correct window by 2.1 s.
        h.Run(Tray + right.name, "wait 1.5");
        Assert.True(gm.SFX_woosh.isPlaying);
        Assert.True(right.tweenTarget.activeSelf);
        h.Run("wait 0.6");
        Assert.True(gm.correctWindow.activeSelf);
        h.Run("click UI Root/Correct/Next", "wait 0.6");
        Assert.False(gm.correctWindow.activeSelf);
        // The bars start at 0.1 and each right answer adds 0.1, so one answer gives 0.2.
        Assert.Equal(0.2f, gm.gameProgressBarV.value, 3);
        Assert.Equal(80, gm.gameProgressThumbH.localPosition.x, 1);
        // A wrong piece shows its result after 0.6 s.
        h.Run(Tray + Wrong.name, "wait 0.6");
        Assert.True(gm.SFX_buzzer.isPlaying && gm.redX_H[0].activeSelf && gm.incorrectWindow.activeSelf);
        h.Run("click UI Root/Incorrect/OK", "click UI Root/Playing/Quit", "frames 5");
        Assert.Equal("ExploreMode", Player.CurrentScene);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void ThreeWrongPiecesEndTheGameAndStartOverResetsIt()
    {
        var h = InGame();
        var gm = Gm;
        for (int i = 0; i < 3; i++)
        {
            Assert.False(gm.gameOverWindow.activeSelf);
            h.Run(Tray + Wrong.name, "wait 0.6");
            // Each wrong answer lights the next red X in both layouts. The third opens the
            // game-over window, so no OK is clicked after it.
            Assert.True(gm.redX_H[i].activeSelf && gm.redX_V[i].activeSelf && gm.incorrectWindow.activeSelf);
            if (i < 2) h.Run("click UI Root/Incorrect/OK");
        }
        Assert.True(gm.gameOverWindow.activeSelf);
        h.Run("click UI Root/GameOver/Again");
        // Again clears the windows and every horizontal red X.
        Assert.False(gm.gameOverWindow.activeSelf || gm.incorrectWindow.activeSelf || gm.redX_H.Any(x => x.activeSelf));
        Assert.Equal(0, Player.ErrorCount);
    }

    // Nine right answers (or six fast taps in the bottom-right corner) win with the winner music;
    // quitting puts the standard music back.
    [Fact]
    public void NinePiecesOrSixCornerTapsWin()
    {
        var h = InGame();
        var gm = Gm;
        var music = GameObject.Find("_BackgroundMusic").GetComponent<AudioSource>();
        // Each right answer is given 2.1 s before Next. Nine of them take the bar from 0.1 to 1.0,
        // which is checked once the winning screen appears.
        for (int i = 0; i < 9; i++) h.Run(Tray + Right.name, "wait 2.1", "click UI Root/Correct/Next");
        h.Run("wait 0.6");
        Assert.True(gm.winningScreen.activeSelf && gm.SFX_cheering.isPlaying);
        // The win message comes from the game_win text of LanguageAssets.
        Assert.Equal(LanguageAssets.GetText("game_win"), gm.questionLabelH.text);
        Assert.Same(gm.BGM_winner, music.clip);
        Assert.Equal(1f, gm.gameProgressBarH.value, 3);
        Assert.All(gm.bodySystems, s => Assert.True(s.gameObject.activeSelf));
        h.Run("click UI Root/Winning/Again");
        Assert.Same(gm.BGM_standard, music.clip);
        Assert.True(gm.playingScreen.activeSelf && !gm.bodySystems.Any(s => s.gameObject.activeSelf));
        // (1250, 20) lies in that corner, and the six taps reach the winning screen with no
        // answers given.
        for (int i = 0; i < 6; i++) h.Run("tap 1250 20");
        Assert.True(gm.winningScreen.activeSelf);
        // The standard clip is read before quitting, while the game scene is still loaded.
        var standard = gm.BGM_standard;
        h.Run("click UI Root/Winning/Quit", "frames 5");
        Assert.Equal("ExploreMode", Player.CurrentScene);
        Assert.Same(standard, music.clip);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TapsDuringASelectionOrAWindowAreIgnoredAndStartOverCancelsASelection()
    {
        var h = InGame();
        var gm = Gm;
        // The wrong piece is tapped 5 frames into the right piece's selection, yet the correct
        // window still shows. A wrong tap while that window is open adds no red X.
        h.Run(Tray + Right.name, "frames 5", Tray + Wrong.name, "wait 2.1");
        Assert.True(gm.correctWindow.activeSelf);
        h.Run(Tray + Wrong.name, "wait 0.6");
        Assert.False(gm.redX_H[0].activeSelf || gm.incorrectWindow.activeSelf);
        h.Run("click UI Root/Correct/Next");
        // A wrong piece is tapped and the corner taps win at once. Again must cancel that pending
        // selection, so no incorrect window or red X appears.
        h.Run(Tray + Wrong.name);
        for (int i = 0; i < 6; i++) h.Run("tap 1250 20");
        h.Run("click UI Root/Winning/Again", "wait 1");
        Assert.False(gm.incorrectWindow.activeSelf || gm.redX_H[0].activeSelf);
        // Nine RightArrow presses are expected to win, as nine right answers do.
        for (int i = 0; i < 9; i++) h.Run("key RightArrow");
        Assert.True(gm.winningScreen.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    // With a target tracked, picks go through the AR camera, the game camera is off, the pause toggle
    // hides and the board's animation plays; the game camera follows the screen shape.
    [Fact]
    public void TrackingTheChartSwitchesToTheARCamera()
    {
        var h = InGame();
        var gm = Gm;
        var pause = GameObject.Find("Paused");
        // Two frames after the chart is found, picks go through the AR camera while the game
        // camera and Paused stay off.
        h.Run("track Chart found", "frames 2", Tray + Right.name, "wait 2.1");
        Assert.False(gm.gameCamera.enabled || pause.activeSelf);
        Assert.True(gm.correctWindow.activeSelf);
        Assert.False(Host.Need<PlayAnimationOnTrack>("Chart/Board").enabled);
        h.Run("track Chart lost");
        Assert.True(gm.gameCamera.enabled && pause.activeSelf);
        // The game camera's height follows the screen: 10.22 for 720×1280, 11.15 for the taller
        // 720×1600 and 9.9 for landscape 1280×720.
        foreach (var (w, ht, y) in new[] { (720, 1280, 10.22f), (720, 1600, 11.15f), (1280, 720, 9.9f) })
        {
            h.Run($"screen {w} {ht}");
            Assert.Equal(y, gm.gameCamera.transform.position.y, 2);
            Assert.Equal(w > ht, Host.Find("UI Root/HUD/Wide").gameObject.activeSelf);
            Assert.Equal(w < ht, Host.Find("UI Root/HUD/Tall").gameObject.activeSelf);
        }
        Assert.Equal(0, Player.ErrorCount);
    }

    // The placemat opens the unlock window on an unauthorized device; it blocks the game until an owned purchase closes it.
    [Fact]
    public void PlacematAuthWindowBlocksTheGameUntilAPurchase()
    {
        var h = InGame();
        var gm = Gm;
        const string keys = "UI Root/Auth/KeyEntry/";
        h.Run("track Placemat found", Tray + Right.name, "wait 2.1");
        Assert.True(gm.authWindow.activeSelf);
        Assert.False(gm.correctWindow.activeSelf);
        AppStore.MarkOwned(IAPHandler.fullModeProductID);
        // The store is reset in finally, so the owned product cannot leak into later tests even if
        // the run throws.
        try { h.Run("click " + keys + "Buy", "frames 2"); }
        finally { AppStore.Reset(); }
        Assert.True(gm.authWindow == null);
        Assert.Equal(1, PlayerPrefs.GetInt("isAuthorizedDevice"));
        h.Run(Tray + Right.name, "wait 2.1");
        Assert.True(gm.correctWindow.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    // Continuous focus is asked; refused, focus is triggered every 2 s while nothing is tracked.
    [Fact]
    public void CameraFocusFallsBackToTriggerWhileNothingIsTracked()
    {
        var h = TestHost.AtMenu();
        var log = h.Run("load GameMode", "wait 4.1");
        // The stub refuses continuous focus unless UNITY_CONTINUOUS_AUTOFOCUS is 1. So the one
        // continuous request fails, and the 4.1 s untracked wait holds two triggers at the 2 s
        // interval.
        Assert.Equal(1, Count(log, "[Camera] focus FOCUS_MODE_CONTINUOUSAUTO"));
        Assert.Equal(2, Count(log, "FOCUS_MODE_TRIGGERAUTO"));
        Assert.DoesNotContain("TRIGGERAUTO", h.Run("track Chart found", "wait 4"));
        // With the variable set to 1 the stub accepts continuous focus, and no trigger follows a
        // fresh load.
        Environment.SetEnvironmentVariable("UNITY_CONTINUOUS_AUTOFOCUS", "1");
        log = h.Run("load GameMode", "wait 4.1");
        Assert.Contains("FOCUS_MODE_CONTINUOUSAUTO", log);
        Assert.DoesNotContain("TRIGGERAUTO", log);
    }
}
