// ExploreMode's viewer (definitions, voice-over, fullscreen, video notification), its video label nodes and the videos list.
using UnityEngine;

namespace Scenes
{
    public static partial class Explore
    {
        static partial void BuildViewer()
        {
            var m = Main;
            var v = Viewer;
            var vt = v.transform;
            GameObject Child(string n) => vt.Find(n).gameObject;

            // Texts and the fullscreen button hide in fullscreen; the exit button shows only then.
            var full = Btn("Fullscreen", vt, 540, -320, m, "ZoomViewerIn", "viewer_full", 160).gameObject;
            var exit = Btn("ExitFullscreen", vt, 540, -320, m, "ZoomViewerOut", "viewer_exit", 160).gameObject;
            exit.SetActive(false);
            v.fullscreenAssets = new[] { Child("Title"), Child("Pronunciation"), Child("Description"), full };
            v.zoomAssets = new[] { exit };
            // The voice-over button sits by the pronunciation; UpdateText shows it when a clip exists.
            var audio = Btn("Audio", Child("Pronunciation").transform, 230, 0, v, "PlayVoiceOver", null, 50, 50).gameObject;
            audio.SetActive(false);
            v.audioButtons = new[] { audio };
            v.toggleScreensOnEnable = new[] { Hud.Find("Back").gameObject, Hud.Find("Menu").gameObject, Hud.Find("Layout").gameObject };

            // Over the model: offers the video of the label set shown (ViewerVideoNotification's own table).
            var note = Make.Obj("VideoNotification", vt, -320, 300);
            Make.Box(note, 300, 50);
            note.AddComponent<UISprite>();
            Text("Label", note.transform, "video_watch");
            note.AddComponent<ViewerVideoNotification>();

            // Video label nodes beside the heart labels: tapping one plays its video and unlocks it.
            foreach (var set in new[] { "MaleCardio_Torso", "FemaleCardio_Torso" })
            {
                var go = Make.Obj("HeartVideo", Meta.labelHolder.transform.Find(set), -1.6f, 0.3f, -0.3f);
                Make.Box(go, 1.4f, 0.1f, 0.4f);
                go.AddComponent<Node>().mNodeData.videoPath = "Videos/Heart.m4v";
                go.AddComponent<NodeDefinitionHelper>().key = "lbl_HeartVideo";
                go.AddComponent<VideoLabel>();
                Make.Label("Text", go.transform, "heart video");
                Make.Sprite("Background", go.transform);
            }

            // The videos list, opened from the main menu; inactive until then so VideoViewerController.Start has run.
            Make.Obj("VideoViewer").AddComponent<VideoViewerController>();
            var main = MenuPanel.gameObject;
            var panel = Make.Obj("VideosPanel", Menu.transform, active: false);
            var pt = panel.transform;
            Make.HideShow(Btn("Videos", main.transform, -480, -290, null, null, "menu_videos", 240), new[] { main }, panel);
            Text("Title", pt, "menu_videos", 0, 250);
            var hint = Text("FindVideos", pt, "videos_find", 0, -200).gameObject;
            hint.SetActive(false);
            string[] names = { "BloodVessels", "Brain", "Heart", "Lungs", "Muscles", "Skeletal" };
            for (int i = 0; i < names.Length; i++)
            {
                var e = Make.Obj(names[i], pt, i % 2 == 0 ? -170 : 170, 150 - 100 * (i / 2));
                Make.Box(e, 300, 80);
                e.AddComponent<UISprite>();
                Text("Label", e.transform, "video_" + names[i]);
                Make.Sprite("Lock", e.transform, -120);
                var entry = e.AddComponent<VideoViewerEntry>();
                entry.videoName = names[i];
                entry.findVideosToUnlock = hint;
            }
            Make.HideShow(Btn("Back", pt, 0, -280, null, null, "btn_back"), new[] { panel }, main);
        }
    }
}
