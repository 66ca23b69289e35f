// "ExploreMode" options: music and VR-prompt checkboxes, cube colours, mute button, support e-mail, web link, cross-brand advert.
using UnityEngine;

namespace Scenes
{
    public static partial class Explore
    {
        /// <summary>
        /// Each name is a popup item and, with spaces removed, the name of its VR cube (e.g. "Fiery
        /// Spirit" becomes "FierySpirit"); the order is the index shared by the popups and
        /// os.VRCubeColors.
        /// </summary>
        static readonly string[] CubeColors = { "Midnight", "Mellow", "Fiery Spirit" };

        static partial void BuildOptions()
        {
            var opt = OptionsPanel.transform;

            // The advert first, so its Start (which marks the ads seen) runs before OptionsScreen's saves the prefs.
            var ad = Make.Obj("Crossbrand", Menu.transform, 0, 0, -10);
            Make.Box(ad, 900, 500);
            var cb = ad.AddComponent<DorviviaCrossbrand>();
            // The advert's content starts inactive, and the crossbrand component holds it through
            // cb.content.
            var content = cb.content = Make.Obj("Content", ad.transform, active: false);
            var layout = content.AddComponent<ToggleLandscapePortraitAssets>();
            // Each orientation object serves both as the layout's asset and as the advert's
            // texture holder; landscape starts active and portrait inactive.
            cb.landscapeAdTexture = (layout.landscapeAssets = Make.Obj("Landscape", content.transform)).AddComponent<UITexture>();
            cb.portraitAdTexture = (layout.portraitAssets = Make.Obj("Portrait", content.transform, active: false)).AddComponent<UITexture>();

            var go = Make.Obj("Options", UiRoot);
            var os = go.AddComponent<OptionsScreen>();
            os.advertisement = ad;
            var music = os.backgroundMusic = Make.Obj("_BackgroundMusic", go.transform);
            var src = music.AddComponent<AudioSource>();
            // The theme loops at 0.6 volume and is driven by BGMusicController on the same object.
            src.clip = new AudioClip { name = "Theme" };
            src.loop = true;
            src.volume = 0.6f;
            music.AddComponent<BGMusicController>();

            // Every checkbox sits in the row at y 190, starts checked and, when toggled, calls the
            // named method on the Options object through eventReceiver and functionName.
            UIToggle Toggle(string name, float x, string key, string fn)
            {
                var t = Make.Obj(name, opt, x, 190);
                Make.Box(t, 300, 50);
                t.AddComponent<UISprite>();
                Text("Label", t.transform, key);
                var tg = t.AddComponent<UIToggle>();
                tg.startsActive = true;
                tg.eventReceiver = go;
                tg.functionName = fn;
                return tg;
            }
            // The fields take arrays, so each one holds a single checkbox.
            os.musicCheckbox = new[] { Toggle("Music", -200, "options_music", "ToggleBackgroundMusic") };
            os.vrPromptCheckbox = new[] { Toggle("VRPrompt", 200, "options_vr_prompt", "ToggleVRHelperMessage") };

            // One cube colour popup goes on the options panel and one on the VR HUD; both start at
            // the first colour and report changes to SetVRCubeColorsPopupList.
            UIPopupList Popup(Transform p, float x, float y)
            {
                var g = Make.Obj("CubeColors", p, x, y);
                Make.Box(g, 300, 50);
                g.AddComponent<UISprite>();
                var pl = g.AddComponent<UIPopupList>();
                pl.items = Make.List(CubeColors);
                pl.value = CubeColors[0];
                pl.onChange.Add(new EventDelegate(os, "SetVRCubeColorsPopupList"));
                return pl;
            }
            os.popupLists = new[] { Popup(opt, 0, 110), Popup(VRHud.transform, -200, 300) };

            var cubes = Make.Obj("Cubes", VRWorld, 0, 0, 20).transform;
            os.VRCubeColors = new GameObject[CubeColors.Length];
            // Only index 0 is active, which matches the popups' starting value.
            for (int i = 0; i < CubeColors.Length; i++)
            {
                os.VRCubeColors[i] = Make.Obj(CubeColors[i].Replace(" ", ""), cubes, active: i == 0);
                os.VRCubeColors[i].AddComponent<Renderer>();
            }
            os.toggleHelpMessages = new[] { Text("Help", VRPanel.transform, "vr_help", 0, 80).gameObject };

            // The mute button is an 80x80 square near the top-right of the main menu.
            var mute = Btn("MusicButton", MenuPanel.transform, 570, 320, null, null, null, 80, 80);
            var bm = mute.gameObject.AddComponent<BGMusicButton>();
            // The On and Off sprites are children of the button, and BGMusicButton switches
            // between them when onClick calls its Toggle.
            bm.onState = Make.Sprite("On", mute.transform).gameObject;
            bm.offState = Make.Sprite("Off", mute.transform).gameObject;
            mute.onClick.Add(new EventDelegate(bm, "Toggle"));

            // The Support button on the options panel, 360 wide, gets EmailOnClick.
            Btn("Support", opt, 0, 30, null, null, "options_email", 360).gameObject.AddComponent<EmailOnClick>();
            Btn("Website", CreditsPanel.transform, 0, -60, null, null, "options_website", 360)
                .gameObject.AddComponent<OpenURLOnClick>().pathToOpen = "http://anatomy-chart.example";
        }
    }
}
