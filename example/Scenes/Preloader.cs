// The "Preloader" scene: the loading bar, dataset restore, languages and the purchase handler.
using UnityEngine;

namespace Scenes
{
    public static class Preloader
    {
        public static void Build()
        {
            var ui = Ui.Root("UI Root");
            var bar = Make.Obj("LoadingBar", ui.transform, 0, -200).AddComponent<UISlider>();
            bar.value = 0;
            Make.Sprite("Foreground", bar.transform);
            var go = Make.Obj("Preloader");
            go.AddComponent<RestoreDatasets>();
            go.AddComponent<LanguageAssets>();
            var p = go.AddComponent<PreloaderScene>();
            p.mainSceneName = "ExploreMode";
            p.loadingBar = bar;
            Make.Obj("IAPHandler").AddComponent<IAPHandler>();
        }
    }

    public static class Ui
    {
        // A UIRoot far from the 3D world, with an orthographic UI camera where one unit is one screen pixel.
        public static GameObject Root(string name, bool withCamera = true)
        {
            var root = Make.Obj(name, null, 10000, 0, 0);
            root.AddComponent<UIRoot>();
            if (withCamera)
            {
                var camGo = Make.Obj("Camera", root.transform, 0, 0, -100);
                var cam = camGo.AddComponent<Camera>();
                cam.orthographic = true;
                cam.orthographicSize = Player.ScreenHeight / 2f;
                camGo.AddComponent<UICamera>();
            }
            return root;
        }
    }
}
