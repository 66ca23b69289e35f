// ExploreMode's screen layout (positions, sizes, clip ranges and label widths by screen) and its small behaviours.
using System;
using UnityEngine;

namespace Scenes
{
    public static partial class Explore
    {
        static partial void BuildSmall()
        {
            var m = Main;

            // HUD: the top-left buttons stay in the corner, the system label wraps at half the screen width.
            void Corner(string n, int x)
            {
                var p = Hud.Find(n).gameObject.AddComponent<PositionByScreen>();
                p.setX = p.setY = true;
                p.positionByX = -0.5f;
                p.offsetX = x;
                p.positionByY = 0.5f;
                p.offsetY = -40;
            }
            Corner("Back", 70);
            Corner("Menu", 210);
            m.currentSystemLabel.gameObject.AddComponent<TextWidthByScreen>().percentWidth = 0.5f;
            // A strip behind the portrait sex buttons: screen-wide in portrait, unit scale in landscape.
            var strip = Make.Obj("BottomStrip", Hud, 0, -560, 5);
            var rs = strip.AddComponent<ResizeByScreen>();
            rs.scaleWidth = rs.portraitOnly = true;
            var ss = Make.Sprite("Sprite", strip.transform);
            ss.width = 1;
            ss.height = 120;
            var tapHint = Text("TapHint", Hud, "tap_hint", 0, 260).gameObject;

            // Pause screen: a full-screen backdrop, a scan line sweeping it, tips in a clipped panel; the tap hint hides meanwhile.
            var over = m.digitalPauseOverride;
            var full = over.AddComponent<ResizeByScreen>();
            full.scaleWidth = full.scaleHeight = true;
            over.AddComponent<DisableOtherOnEnable>().targetToDisable = tapHint;
            var scan = over.AddComponent<PauseScanline>();
            scan.ping_Line = Make.Obj("Ping", over.transform, 0, 300).transform;
            scan.pong_Line = Make.Obj("Pong", over.transform, 0, -300).transform;
            var bar = Make.Obj("ScanBar", over.transform);
            bar.AddComponent<ResizeByScreen>().scaleWidth = true;
            scan.linePositioner = bar.transform;
            scan.scanLine = Make.Obj("Line", bar.transform).AddComponent<UITexture>();
            scan.scanLine.width = 1;
            scan.scanLine.height = 4;
            var tips = Make.Obj("Tips", over.transform, 0, -250);
            var clip = tips.AddComponent<UIPanel>();
            clip.clipping = UIDrawCall.Clipping.SoftClip;
            clip.clipRange = new Vector4(0, 0, 1200, 100);
            var tr = tips.AddComponent<ResizeByScreen>();
            tr.scaleWidth = true;
            tr.widthPadding = 80;
            var cycle = tips.AddComponent<CycleActive>();
            cycle.changeTime = 3;
            cycle.changeContents = Array.ConvertAll(new[] { "tip_light", "tip_flat", "tip_steady" }, k =>
            {
                var l = Text(k, tips.transform, k);
                l.gameObject.AddComponent<TextWidthByScreen>().percentWidth = 0.8f;
                return l.gameObject;
            });

            // The "unlocked" prompt is a toast that fades out, so nothing of it catches taps.
            var unl = m.unlockedDigitalModePrompt;
            unl.AddComponent<UIPanel>();
            unl.AddComponent<FadeOverTime>();

            // Main menu: a random backdrop each time it shows, the buy badge bounces, the Start buttons pulse
            // until either is used, the language buttons click.
            var bd = Make.Obj("Backdrops", MenuPanel.transform, 0, 0, 20);
            bd.AddComponent<RandomlyActivateOneOnEnable>().objectsToRandomize =
                Array.ConvertAll(new[] { "Heart", "Brain", "Skeleton" }, n => Make.Sprite(n, bd.transform).gameObject);
            BuyBadge.AddComponent<Animation>().clip = new AnimationClip { name = "Bounce", length = 1 };
            BuyBadge.AddComponent<PlayAnimationOnEnable>().animationName = "Bounce";
            var p1 = ExplorePanel.transform.Find("Start").gameObject.AddComponent<PulsingButton>();
            var p2 = VRPanel.transform.Find("Start").gameObject.AddComponent<PulsingButton>();
            p1.pulseColor = p2.pulseColor = true;
            p1.linkedButton = p2;
            p2.linkedButton = p1;
            foreach (Transform b in MenuPanel.transform.Find("Language"))
                if (b.GetComponent<LanguageButton>() != null)
                {
                    b.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("Click", 4410, 1, 44100, false);
                    b.gameObject.AddComponent<PlaySoundOnClick>();
                }

            // The chart: the finger draws over the model, the doors after the opaque queue, showing the chart's own quarters.
            m.fingerRenderers[0].gameObject.AddComponent<RenderQueue>().rendQ = 3100;
            var sw = Chart.Find("ChartImage").GetComponent<ChartImageSwapper>();
            foreach (var (hinge, mat) in new[] { (m.digitalChartLeftHinge, sw.TL), (m.digitalChartRightHinge, sw.TR) })
            {
                hinge.AddComponent<RuntimeRenderQueue>().renderQueue = 2450;
                hinge.transform.Find("Door").gameObject.AddComponent<useTexture>().target = mat;
            }
            // A cutout of each system standing on its placemat node, turned to the camera.
            foreach (var n in Placemat.nodeDataObjects)
            {
                var c = Make.Obj("Cutout", n.transform, 0, 1, 0);
                c.AddComponent<Renderer>();
                c.AddComponent<SystemCutout>();
            }

            // The loading prompt spawns its spinner; digital mode's background scrolls; a dimmer shows with the viewer.
            Make.Obj("Spinner", m.loadingPrompt.transform, 0, -80).AddComponent<SpawnOnStart>().prefab = Player.Prefabs["UI/Spinner"];
            m.vrBackground.AddComponent<MaterialScroller>().scrollAmount = new Vector2(0.02f, 0);
            var dim = Make.Obj("Dimmer", UiRoot, 0, 0, -20, false);
            var ds = dim.AddComponent<UISprite>();
            ds.width = ds.height = 4000;
            ds.color = new Color(0, 0, 0, 0.6f);
            Viewer.gameObject.AddComponent<EnableOtherOnEnable>().targetToEnable = dim;
        }
    }
}
