// ExploreMode's language objects: language buttons and flag, localized labels and images, chart images per language.
using UnityEngine;

namespace Scenes
{
    public static partial class Explore
    {
        static partial void BuildLanguages()
        {
            var main = MenuPanel.transform;
            var managers = Languages.gameObject;

            // The title keeps the scene's English text; other languages take the table's.
            var title = main.Find("Title");
            title.GetComponent<UILabel>().text = "Human Anatomy Chart";
            title.GetComponent<LanguageLabel>().useOriginalForEnglish = true;

            // The language corner: "Language: <name>", the current flag and one button per language.
            var group = Make.Obj("Language", main, 480, -290).transform;
            var multi = Make.Label("Label", group, "Language", 0, 50).gameObject.AddComponent<LanguageLabelMulti>();
            multi.key = "language";
            multi.moreKeys = new[] { "language_name" };
            multi.delimiter = ": ";
            var flag = Make.Obj("Flag", group, -170).AddComponent<UITexture>();
            flag.height = 40;
            flag.gameObject.AddComponent<LanguageFlag>();
            string[] langs = { "English", "Spanish" }, names = { "English", "Español" };
            for (int i = 0; i < langs.Length; i++)
            {
                var b = Make.Button(langs[i], group, -70 + 140 * i, 0, null, null, 120, 44);
                b.gameObject.AddComponent<LanguageButton>().language = langs[i];
                Make.Label("Label", b.transform, names[i]);
            }

            UITexture Picture(string name, Transform p, float x, float y, int w, int h)
            {
                var t = Make.Obj(name, p, x, y).AddComponent<UITexture>();
                t.width = w;
                t.height = h;
                return t;
            }
            Picture("Logo", main, -520, 290, 160, 80).gameObject.AddComponent<LanguageTexture>().textureKey = "logo";
            Picture("ScanImage", Main.digitalPauseOverride.transform, 0, -120, 320, 160).gameObject.AddComponent<LanguageTexture>().textureKey = "scan_chart";

            // English-only and Spanish-only credits, switched by EnglishToggle on the always-live managers.
            var cred = CreditsPanel.transform;
            void Only(string name, string text, float y, bool english)
            {
                var t = managers.AddComponent<EnglishToggle>();
                t.enableWhenEnglish = english;
                t.targets = new[] { Make.Label(name, cred, text, 0, y).gameObject };
            }
            Only("VoiceCredits", "Voices recorded in English", 40, true);
            Only("TranslationCredits", "Traducción al español", 0, false);

            // The printed chart's four quarters share the swapper's materials; the whole chart shows
            // beside the menu's Explore button and behind the digital-mode model.
            var chart = Make.Obj("ChartImage", Chart, 0, -0.05f, 0);
            var sw = chart.AddComponent<ChartImageSwapper>();
            Material Quarter(string n, float x, float z)
            {
                var r = Make.Obj(n, chart.transform, x, 0, z).AddComponent<Renderer>();
                return r.sharedMaterial = new Material { name = "Chart" + n };
            }
            sw.TL = Quarter("TL", -4, 2.5f);
            sw.TR = Quarter("TR", 4, 2.5f);
            sw.BL = Quarter("BL", -4, -2.5f);
            sw.BR = Quarter("BR", 4, -2.5f);
            Picture("ChartPicture", main, -300, 80, 80, 120).gameObject.AddComponent<ChartImageMain>();
            var board = Make.Obj("ChartBoard", VRWorld, 0, 0, 28);
            board.AddComponent<Renderer>();
            board.AddComponent<ChartImageMain>();
        }
    }
}
