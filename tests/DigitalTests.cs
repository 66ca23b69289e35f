/*
 * Drives digital explore mode through the test host's text commands and the Player input fields,
 * then checks MainController.i and named scene objects. Digital() buys the full product,
 * optionally feeds a first gyro reading and starts digital mode from the menu. Finger and Lift
 * each write one frame of touch and mouse state and step Player.Frame. A held d-pad drag is
 * therefore a Finger call with down set, more Finger calls, then Lift.
 */
using UnityEngine;
using Xunit;

// Digital mode, the gyro rig, the d-pad, zoom/pan sliders, the move prompt and the background toggle.
public class DigitalTests
{
    const string L = "UI Root/VRHUD/Layout/Landscape/";
    static MainController M => MainController.i;
    static GyroCameraController G => Host.Find("UI Root/VRHUD/DPad").GetComponent<GyroCameraController>();
    static Transform CInner => Host.Find("VRWorld/CaveModeCameraPivot/VRGyroController/CInner");

    // Bought through the store stand-in, then digital mode from the menu (with or without a gyroscope).
    static Host Digital(bool gyro = true)
    {
        var h = TestHost.AtMenu();
        AppStore.MarkOwned(IAPHandler.fullModeProductID);
        IAPHandler.MakePurchase(IAPHandler.fullModeProductID);
        // This yaw of 40 is the reference later headings are measured from: a reading of 70 gives
        // 30 and a reading of 50 gives 10.
        if (gyro) h.Run("gyro 0 40 0");
        // A frame after each click lets the next menu panel appear before it is clicked.
        h.Run("click UI Root/MainMenu/MainPanel/Digital", "frames 1", "click UI Root/MainMenu/VRPanel/Start", "frames 1");
        return h;
    }

    static void Finger(float x, float y, bool down)
    {
        Player.MousePosition = new Vector2(x, y);
        // MouseDown marks only the first contact; MouseHeld stays on for every frame of the touch.
        Player.MouseDown = down;
        Player.MouseHeld = true;
        Player.Touches.Clear();
        Player.Touches.Add(new Vector2(x, y));
        Player.Frame();
    }

    static void Lift()
    {
        Player.MouseHeld = false;
        Player.MouseUp = true;
        Player.Touches.Clear();
        Player.Frame();
    }

    [Fact]
    public void DigitalModeFollowsGyroDPadAndSlidersPromptsWhenStillAndTogglesTheBackground()
    {
        var h = Digital();
        Assert.Equal(MainController.AppMode.ExploreDigital, M.cMode);
        Assert.True(M.VRCamera.enabled && M.VRModeHUD[0].activeSelf && CInner.gameObject.activeInHierarchy);
        Assert.Equal(M.digitalObjectPivot, M.systemDataTransform.transform.parent);
        Assert.Equal(M.VRCameraZoomFar.localPosition, M.VRCamera.transform.localPosition);
        Assert.Equal(-0.35f, M.CaveModeCameraPivot.localPosition.y, 3);

        // The heading at start is the forward view.
        h.Run("gyro 0 70 0");
        Assert.Equal(30, M.VRGyroController.transform.localRotation.eulerAngles.y, 2);

        // The d-pad switches the gyro off; the dongle stays within dPadRange; release re-centres it.
        Finger(140, 180, true);
        Finger(400, 180, false);
        Finger(400, 180, false);
        var dongle = G.dPadDongle[0].transform;
        Assert.Equal(new Vector3(90, 0, 0), dongle.localPosition);
        Assert.False(G.controller.enabled);
        Assert.True(M.enableGyroButton.activeSelf);
        var yaw = CInner.rotation.eulerAngles.y;
        // One more frame at full deflection is expected to add 1.5 degrees of yaw.
        Finger(400, 180, false);
        Assert.Equal(yaw + 1.5f, CInner.rotation.eulerAngles.y, 2);
        Lift();
        Assert.Equal(Vector3.zero, dongle.localPosition);
        // While the gyro is off, a new reading of 0 leaves the rig at 30 degrees.
        h.Run("gyro 0 0 0");
        Assert.Equal(30, M.VRGyroController.transform.localRotation.eulerAngles.y, 2);
        h.Run("click UI Root/VRHUD/GyroButton", "gyro 0 50 0");
        Assert.True(G.controller.enabled);
        Assert.False(M.enableGyroButton.activeSelf);
        Assert.Equal(10, M.VRGyroController.transform.localRotation.eulerAngles.y, 2);

        // Zoom 1 puts the camera on the close mark; pan 0 and pan 1 put the pivot at −3.2 and 2.5,
        // either side of its starting −0.35.
        h.Run("slide " + L + "ZoomSlider 1", "slide " + L + "PanSlider 0");
        Assert.Equal(M.VRCameraZoomClose.localPosition, M.VRCamera.transform.localPosition);
        Assert.Equal(-3.2f, M.CaveModeCameraPivot.localPosition.y, 3);
        Assert.Equal(1, M.VRZoomSlider[1].value);
        Assert.Equal(0, M.VRPanSlider[1].value);
        h.Run("slide " + L + "PanSlider 1");
        Assert.Equal(2.5f, M.CaveModeCameraPivot.localPosition.y, 3);

        // Held still, the prompt is expected to appear between 14.9 and 15.1 s of waiting and to
        // leave between 18.9 and 19.1 s.
        h.Run("wait 14.9");
        Assert.False(M.VRMovePrompt.activeSelf);
        h.Run("wait 0.2");
        Assert.True(M.VRMovePrompt.activeSelf);
        h.Run("wait 3.8");
        Assert.True(M.VRMovePrompt.activeSelf);
        h.Run("wait 0.2");
        Assert.False(M.VRMovePrompt.activeSelf);

        var bg = M.labelToggleBG[0].transform;
        h.Run("click " + L + "BackgroundToggle", "wait 1");
        Assert.False(M.vrBackground.activeSelf);
        Assert.Equal(63, bg.localPosition.x, 3);
        Assert.Equal(Color.white, M.labelToggleOffText[0].color);
        h.Run("click " + L + "BackgroundToggle", "wait 1");
        Assert.True(M.vrBackground.activeSelf);
        Assert.Equal(-67, bg.localPosition.x, 3);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void OnlyAMoveAboveTwoDegreesRestartsThePromptTimer()
    {
        var h = Digital();
        // A one-degree move (40 to 41) at 10 s does not restart the timer, so the prompt still
        // shows at 15.5 s.
        h.Run("wait 10", "gyro 0 41 0", "wait 5.5");
        Assert.True(M.VRMovePrompt.activeSelf);
        // 44 differs from both earlier readings by more than two degrees, so the prompt is off 10
        // s later and back after 5.5 s more.
        h.Run("wait 4", "wait 10", "gyro 0 44 0", "wait 10");
        Assert.False(M.VRMovePrompt.activeSelf);
        h.Run("wait 5.5");
        Assert.True(M.VRMovePrompt.activeSelf);
    }

    [Fact]
    public void DPadIgnoresSmallValuesAndTurnsWithoutRolling()
    {
        var h = Digital(false);
        Assert.False(G.controller.enabled);
        Assert.True(M.enableGyroButton.activeSelf);
        // A 15 px drag on each axis is expected to leave CInner unturned, while a 30 px drag
        // straight right turns it.
        h.Run("drag 140 180 155 195 10", "frames 5");
        Assert.Equal(Quaternion.identity, CInner.localRotation);
        h.Run("drag 140 180 170 180 10");
        Assert.True(CInner.localRotation.eulerAngles.y > 1);
        Assert.InRange(CInner.forward.y, -1e-4f, 1e-4f);

        // Turned well away, the stick pitches about the camera's own right and turns about the world's up: no roll.
        Finger(140, 180, true);
        for (int i = 0; i < 40; i++) Finger(400, 180, false);
        Lift();
        Finger(140, 180, true);
        for (int i = 0; i < 30; i++) Finger(140, 400, false);
        for (int i = 0; i < 30; i++) Finger(400, 180, false);
        Lift();
        // A forward.y above 0.5 means a pitch past 30 degrees, while a right.y near zero shows the
        // right vector stayed level: no roll.
        Assert.True(Mathf.Abs(CInner.forward.y) > 0.5f);
        Assert.InRange(CInner.right.y, -1e-4f, 1e-4f);
        Assert.Equal(0, Player.ErrorCount);
    }
}
