using System.Linq;
using UnityEngine;
using Xunit;

// The small behaviours where the app uses them, run by frames and clicks.
public class SmallTests
{
    const string Menu = "UI Root/MainMenu/", Over = "UI Root/PauseScreen/Override/";
    static MainController M => MainController.i;
    static Transform T(string path) => Host.Find(path);
    static Material Mat(GameObject go) => go.GetComponent<Renderer>().sharedMaterial;

    // Main menu: a new random backdrop each time, the badge's bounce, the click sound, the pulsing Start
    // buttons; the chart's render queues and door textures; the scrolling digital background.
    [Fact]
    public void MenuBackdropBadgeSoundPulseAndMaterials()
    {
        var h = TestHost.AtMenu();
        GameObject Shown() => Assert.Single(T(Menu + "MainPanel/Backdrops").Cast<Transform>(), t => t.gameObject.activeSelf).gameObject;
        var last = Shown();
        for (int i = 0; i < 6; i++)
        {
            h.Run("click " + Menu + "MainPanel/Options", "click " + Menu + "OptionsPanel/Back");
            Assert.NotSame(last, last = Shown());
        }
        var badge = T(Menu + "MainPanel/BuyBadge");
        Assert.True(badge.GetComponent<Animation>().isPlaying);
        badge.localScale = Vector3.one * 1.2f;
        h.Run("click " + Menu + "MainPanel/BuyBadge");
        Assert.False(badge.GetComponent<Animation>().isPlaying);
        Assert.Equal(Vector3.one, badge.localScale);
        h.Run("click UI Root/Purchase/PurchaseMenu/Cancel", "click " + Menu + "MainPanel/Language/English");
        Assert.True(T(Menu + "MainPanel/Language/English").GetComponent<AudioSource>().isPlaying);

        h.Run("click " + Menu + "MainPanel/Explore", "frames 2");
        var start = T(Menu + "ExplorePanel/Start");
        float c = Mathf.Cos(2 * Time.realtimeSinceStartup);
        Assert.Equal(1 + 0.05f * c, start.localScale.x, 4);
        Assert.Equal(Color.Lerp(Color.white, Color.yellow, 0.5f + c / 2), start.GetComponent<UISprite>().color);
        h.Run("click " + Menu + "ExplorePanel/Start");
        Assert.False(start.GetComponent<PulsingButton>().enabled || T(Menu + "VRPanel/Start").GetComponent<PulsingButton>().enabled);
        Assert.Equal(Vector3.one, start.localScale);
        Assert.Equal(Color.white, start.GetComponent<UISprite>().color);

        Assert.Equal(3100, Mat(M.fingerRenderers[0].gameObject).renderQueue);
        var sw = T("Chart/ChartImage").GetComponent<ChartImageSwapper>();
        foreach (var (hinge, quarter) in new[] { (M.digitalChartLeftHinge, sw.TL), (M.digitalChartRightHinge, sw.TR) })
        {
            var door = hinge.transform.Find("Door").gameObject;
            Assert.Equal(2450, Mat(door).renderQueue);
            Assert.NotNull(quarter.mainTexture);
            Assert.Same(quarter.mainTexture, Mat(door).mainTexture);
        }
        var bg = Mat(M.vrBackground).mainTextureOffset.x;
        h.Run("frames 60");
        Assert.Equal(bg + 0.02f, Mat(M.vrBackground).mainTextureOffset.x, 4);
        Assert.Equal(0, Player.ErrorCount);
    }

    // Paused: tips in turn, the sweeping scan line, the tap hint hidden; on an exempt device finding the chart
    // shows the unlocked toast, which fades; the dimmer follows the viewer; placemat cutouts face the camera.
    [Fact]
    public void PauseTipsScanLineToastDimmerAndCutouts()
    {
        var h = TestHost.AtMenu();
        DorviviaAppServices.IsExempt = true;
        h.Run("click " + Menu + "MainPanel/Explore", "frames 1", "click " + Menu + "ExplorePanel/Start", "wait 1.5");
        var tips = T(Over + "Tips").GetComponent<CycleActive>().changeContents;
        foreach (int k in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(k, System.Array.FindIndex(tips, g => g.activeSelf));
            Assert.Single(tips, g => g.activeSelf);
            h.Run("wait 3");
        }
        var bar = T(Over + "ScanBar");
        float y = bar.localPosition.y;
        h.Run("frames 1");
        Assert.Equal(Mathf.Lerp(300, -300, Mathf.PingPong(Time.time, 5) / 5), bar.localPosition.y, 2);
        Assert.Equal(bar.localPosition.y < y ? 0 : 180, bar.localRotation.eulerAngles.z, 2);
        Assert.False(T("UI Root/HUD/TapHint").gameObject.activeSelf);

        h.Run("track Chart found");
        Assert.True(T("UI Root/HUD/TapHint").gameObject.activeSelf);
        var toast = M.unlockedDigitalModePrompt.GetComponent<UIPanel>();
        Assert.True(toast.gameObject.activeSelf);
        h.Run("frames 119");
        Assert.Equal(1, toast.alpha, 3);
        h.Run("frames 30");
        Assert.Equal(0.5f, toast.alpha, 3);
        h.Run("frames 30");
        Assert.Equal(0, toast.alpha, 3);

        var dimmer = T("UI Root/Dimmer").gameObject;
        Assert.False(dimmer.activeSelf);
        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5", "click UI Root/HUD/Layout/Landscape/InteractablesH/Info", "frames 1");
        Assert.True(M.theViewer.gameObject.activeSelf && dimmer.activeSelf);
        h.Run("click UI Root/Viewer/Close", "wait 1");
        Assert.False(M.theViewer.gameObject.activeSelf || dimmer.activeSelf);

        h.Run("track Chart lost", "track Placemat found", "frames 1");
        var cut = T("Placemat/PlacematAR/00_Nervous/Cutout");
        Assert.Equal(-1, Vector3.Dot(cut.forward, (Camera.main.transform.position - cut.position).normalized), 3);
        Assert.Equal(0, Player.ErrorCount);
        DorviviaAppServices.IsExempt = false;
    }

    // The loading prompt's spawned spinner turns; the winning dance floor recolours every 0.465 s, no pixel
    // like its old colour or its upper and left neighbours, and stops itself with fewer than two colours.
    [Fact]
    public void SpinnerAndDanceFloor()
    {
        var h = TestHost.AtMenu();
        h.Run("click " + Menu + "MainPanel/Game");
        var spin = T("UI Root/LoadingPrompt/Spinner").GetChild(0);
        var r = spin.localRotation;
        h.Run("frames 1");
        Assert.Equal(3, Quaternion.Angle(r, spin.localRotation), 2);
        h.Run("frames 5");
        for (int i = 0; i < 6; i++) h.Run("tap 1250 20");
        var floor = Host.Need<DanceFloor>("Chart/Board/WinArea");
        var tex = (Texture2D)Mat(floor.gameObject).mainTexture;
        int w = floor.width;
        // One blink: every pixel takes a floor colour unlike its upper and left neighbours.
        Color[] Blink()
        {
            h.Run("frames 28");
            var px = tex.GetPixels();
            for (int i = 0; i < px.Length; i++)
            {
                Assert.Contains(px[i], floor.floorColors);
                if (i % w != 0) Assert.NotEqual(px[i - 1], px[i]);
                if (i >= w) Assert.NotEqual(px[i - w], px[i]);
            }
            return px;
        }
        var old = tex.GetPixels();
        var now = Blink();
        for (int i = 0; i < now.Length; i++) Assert.NotEqual(old[i], now[i]);
        // Three colours: a pixel whose old, upper and left colours are all different may keep its old one.
        floor.floorColors = new[] { Color.red, Color.green, Color.blue };
        for (int n = 0; n < 4; n++) Blink();
        floor.floorColors = new[] { Color.red };
        h.Run("frames 28");
        Assert.False(floor.enabled);
        Assert.Equal(0, Player.ErrorCount);
    }

    // Without what they act on: EnableOtherOnEnable turns itself off, RenderQueue waits for a renderer.
    [Fact]
    public void ComponentsWithoutTheirTargets()
    {
        var h = TestHost.AtMenu();
        Assert.False(new GameObject("NoTarget").AddComponent<EnableOtherOnEnable>().enabled);
        new GameObject("NoRenderer").AddComponent<RenderQueue>().refresh = true;
        h.Run("frames 1");
        Assert.Equal(0, Player.ErrorCount);
    }
}
