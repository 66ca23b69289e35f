/*
 * Drives the app through the test host into explore mode, then resizes the virtual screen and
 * checks that the HUD, pause overlay and 3D viewer follow the new size. The local Check helper
 * works out its expected positions, sizes and scales from the two screen numbers, so one set of
 * assertions covers both orientations.
 */
using UnityEngine;
using Xunit;

// Turning the screen swaps the portrait/landscape assets and lays the UI out again from the UIRoot's height.
public class LayoutTests
{
    static Transform T(string path) => Host.Find(path);

    [Fact]
    public void TurningTheScreenSwapsAssetsAndLaysTheUiOutAgain()
    {
        var h = TestHost.AtMenu();
        h.Run("click UI Root/MainMenu/MainPanel/Explore", "frames 1", "click UI Root/MainMenu/ExplorePanel/Start", "frames 1");
        // The screen sizes are integers, so w / 2 truncates; at 720x1280 Back must sit at (-290,
        // 600, 0) and Menu at (-150, 600, 0).
        void Check(int w, int hgt)
        {
            bool portrait = w < hgt;
            Assert.Equal(portrait, T("UI Root/HUD/Layout/Portrait").gameObject.activeSelf);
            Assert.Equal(!portrait, T("UI Root/HUD/Layout/Landscape").gameObject.activeSelf);
            Assert.Equal(new Vector3(-w / 2 + 70, hgt / 2 - 40, 0), T("UI Root/HUD/Back").localPosition);
            Assert.Equal(new Vector3(-w / 2 + 210, hgt / 2 - 40, 0), T("UI Root/HUD/Menu").localPosition);
            Assert.Equal(!portrait, MainController.i.currentSystemLabel.gameObject.activeInHierarchy);
            // The label's line width is only checked in landscape, where the label is active; at
            // 1280 wide it is 640.
            if (!portrait) Assert.Equal(w / 2, MainController.i.currentSystemLabel.lineWidth);
            // Portrait-only strip: screen-wide in portrait, back to unit scale in landscape.
            Assert.Equal(portrait ? new Vector3(w, 1, 1) : Vector3.one, T("UI Root/HUD/BottomStrip").localScale);
            var over = MainController.i.digitalPauseOverride.GetComponent<UISprite>();
            Assert.Equal((w, hgt), (over.width, over.height));
            Assert.Equal(w, T("UI Root/PauseScreen/Override/ScanBar").localScale.x);
            var tips = T("UI Root/PauseScreen/Override/Tips");
            // The tips panel clips to the screen width less 80, and the light tip wraps at 80% of
            // the width, 1024 at 1280 wide.
            Assert.Equal(new Vector4(0, 0, w - 80, 100), tips.GetComponent<UIPanel>().clipRange);
            Assert.Equal(Mathf.RoundToInt(0.8f * w), tips.Find("tip_light").GetComponent<UILabel>().lineWidth);
        }
        // Portrait runs first, so the landscape pass shows that the layout is worked out again and
        // not kept from the first size.
        h.Run("screen 720 1280");
        Check(720, 1280);
        h.Run("screen 1280 720");
        Check(1280, 720);

        // The viewer's model sits left of the texts in landscape, above them in portrait (smaller).
        h.Run("track Chart found", "click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5",
            "click UI Root/HUD/Layout/Landscape/InteractablesH/Info", "frames 1");
        var pivot = MainController.i.viewerPivot;
        Assert.Equal(new Vector3(-320, 0, 1000), pivot.localPosition);
        Assert.Equal(65, MainController.i.viewerScaler.localScale.x);
        h.Run("screen 720 1280");
        // Turning to portrait moves the pivot up by 13% of the new height, 166.4 at 1280, centres
        // it on x and shrinks the scaler from 65 to 40.
        Assert.Equal(0.13f * 1280, pivot.localPosition.y, 3);
        Assert.Equal(0, pivot.localPosition.x);
        Assert.Equal(40, MainController.i.viewerScaler.localScale.x);
        Assert.Equal(0, Player.ErrorCount);
    }
}
