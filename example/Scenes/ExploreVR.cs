// ExploreMode's digital-mode controls: zoom and pan sliders, background toggle, d-pad layout, gyro buttons, objects that hide the VR view.
using UnityEngine;

namespace Scenes
{
    public static partial class Explore
    {
        static partial void BuildVR()
        {
            var m = Main;
            var g = Gyro;
            var hud = VRHud.transform;

            // Only the d-pad of the screen's orientation shows (GyroCameraController reads the same one).
            var pads = g.gameObject.AddComponent<ToggleLandscapePortraitAssets>();
            pads.landscapeAssets = g.dPadCollider[0];
            pads.portraitAssets = g.dPadCollider[1];

            var layout = Make.Obj("Layout", hud).AddComponent<ToggleLandscapePortraitAssets>();
            var land = (layout.landscapeAssets = Make.Obj("Landscape", layout.transform)).transform;
            var port = (layout.portraitAssets = Make.Obj("Portrait", layout.transform, active: false)).transform;

            // Vertical sliders; values set before onChange is wired so building runs no app code.
            UISlider Slider(string n, Transform p, float x, float value, string method)
            {
                var go = Make.Obj(n, p, x);
                Make.Box(go, 40, 300);
                go.AddComponent<UISprite>();
                Make.Sprite("Thumb", go.transform);
                var s = go.AddComponent<UISlider>();
                s.value = value;
                s.onChange.Add(new EventDelegate(m, method));
                return s;
            }
            m.VRZoomSlider = new[] { Slider("ZoomSlider", land, 580, 0, "SetVRZoomSlider"), Slider("ZoomSlider", port, 310, 0, "SetVRZoomSlider") };
            m.VRPanSlider = new[] { Slider("PanSlider", land, 510, 0.5f, "SetVRPanSlider"), Slider("PanSlider", port, 240, 0.5f, "SetVRPanSlider") };

            // Background on/off: the highlight sits under "On" (x -67) or "Off" (x 63).
            var bgs = m.labelToggleBG = new GameObject[2];
            var ons = m.labelToggleOnText = new UILabel[2];
            var offs = m.labelToggleOffText = new UILabel[2];
            Transform[] holders = { land, port };
            Vector2[] at = { new Vector2(430, 210), new Vector2(160, 480) };
            for (int i = 0; i < 2; i++)
            {
                var b = Btn("BackgroundToggle", holders[i], at[i].x, at[i].y, m, "ToggleBackground", null, 260);
                bgs[i] = Make.Sprite("BG", b.transform, -67).gameObject;
                ons[i] = Text("On", b.transform, "bg_on", -67);
                offs[i] = Text("Off", b.transform, "bg_off", 63);
                offs[i].color = Color.black;
            }

            // A gyro button for portrait beside the landscape one; both call the controller's private EnableGyro.
            var gp = Btn("GyroButton", port, 0, -300, g, "EnableGyro", null, 120);
            g.GyroButton = new[] { m.enableGyroButton, gp.gameObject };

            // While the main menu or the digital purchase window shows, the VR view (cInner) is off.
            g.overrideVRObjects = new[] { Menu, VRPurchaseWindow };
        }
    }
}
