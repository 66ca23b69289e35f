/*
 * Exercises the options panel, the support contact flow and the cross-promotion advert through the
 * test host's scripted clicks, checking both scene state and the values written to PlayerPrefs.
 * Restarting with keepData reuses the stored preferences, which is how the toggles and the
 * already-seen advert images are shown to persist. The advert tests build their web content with
 * AdRoot, a temporary folder tree laid out as host/path folders that match the URLs in its info
 * file and passed as wwwRoot.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// Ad is the advert's root object; the tests check that it has been destroyed by Host.Find
    /// returning null.
    /// </summary>
    const string Opt = "UI Root/MainMenu/OptionsPanel/", Ad = "UI Root/MainMenu/Crossbrand";

    // Music and VR-prompt checkboxes, the cube colours popup and the mute button.
    [Fact]
    public void OptionsToggleMusicPromptCubesAndMute()
    {
        var h = TestHost.AtMenu();
        var music = Host.Find("_BackgroundMusic").gameObject;
        var src = music.GetComponent<AudioSource>();
        // Music plays at menu start, before any option is touched, so each toggle below is
        // measured from a playing source.
        Assert.True(src.isPlaying);

        h.Run("click UI Root/MainMenu/MainPanel/Options", "click " + Opt + "Music");
        Assert.False(music.activeSelf);
        // The toggles are stored as ints, 0 for off and 1 for on.
        Assert.Equal(0, PlayerPrefs.GetInt("ToggleBackgroundMusic"));
        h.Run("click " + Opt + "Music");
        Assert.True(music.activeSelf && src.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("ToggleBackgroundMusic"));

        h.Run("click " + Opt + "VRPrompt");
        Assert.True(MainController.i.dontPromptVRMode);
        Assert.False(Host.Find("UI Root/MainMenu/VRPanel/Help").gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ToggleVRHelperMessage"));

        // Choosing a colour set shows only the matching cube group in the VR world and copies the
        // choice into the VR HUD's popup, so both places agree.
        h.Run("choose " + Opt + "CubeColors Mellow");
        Assert.True(Host.Find("VRWorld/Cubes/Mellow").gameObject.activeSelf);
        Assert.False(Host.Find("VRWorld/Cubes/Midnight").gameObject.activeSelf);
        Assert.Equal("Mellow", PlayerPrefs.GetString("VRCubeColors"));
        Assert.Equal("Mellow", Host.Need<UIPopupList>("UI Root/VRHUD/CubeColors").value);

        // Back returns to the main panel, where the mute button lives; muting sets the volume to 0
        // and keeps the music object, and unmuting restores it to 0.6.
        h.Run("click " + Opt + "Back", "click UI Root/MainMenu/MainPanel/MusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt("isMusicMute"));
        Assert.Equal(0f, src.volume);
        Assert.True(Host.Find("UI Root/MainMenu/MainPanel/MusicButton/Off").gameObject.activeSelf);
        h.Run("click UI Root/MainMenu/MainPanel/MusicButton");
        Assert.Equal(0, PlayerPrefs.GetInt("isMusicMute"));
        Assert.Equal(0.6f, src.volume);
        Assert.Equal(0, Player.ErrorCount);

        // Music and the VR prompt stay off after a restart.
        h.Run("click UI Root/MainMenu/MainPanel/Options", "click " + Opt + "Music");
        TestHost.AtMenu(keepData: true);
        Assert.False(Host.Find("_BackgroundMusic").gameObject.activeSelf);
        Assert.False(Host.Need<UIToggle>(Opt + "VRPrompt").isChecked);
        Assert.True(MainController.i.dontPromptVRMode);
    }

    // The support alert, Yes opens a mailto with the device details, No nothing; the link opens a web view.
    [Fact]
    public void SupportEmailAndWebPage()
    {
        var h = TestHost.AtMenu();
        h.Run("click UI Root/MainMenu/MainPanel/Options");
        Assert.Contains("[Alert] Would you like to e-mail support? | Contact Support [Yes] [No]", h.Run("click " + Opt + "Support"));
        var o = h.Run("alert Yes");
        const string mail = "[OpenURL] mailto:support@anatomy-chart.example?subject=[Support]%20Anatomy%20Chart&body=";
        // Takes the encoded body that follows the fixed mailto prefix, up to the end of that log
        // line.
        var url = o.Substring(o.IndexOf(mail) + mail.Length).Split('\n')[0].TrimEnd();
        // Spaces must arrive as %20, because Uri.UnescapeDataString leaves a '+' as it is and the
        // body would then not match.
        Assert.DoesNotContain("+", url);
        Assert.DoesNotContain(" ", url);
        var body = Uri.UnescapeDataString(url);
        Assert.Contains(SystemInfo.deviceName + "\nType: Desktop\nModel: " + SystemInfo.deviceModel + "\n", body);
        Assert.Contains("\nSupports Gyroscope: False\n", body);

        h.Run("click " + Opt + "Support");
        // Five extra frames give any delayed open a chance to show up before the log is checked.
        Assert.DoesNotContain("[OpenURL]", h.Run("alert No", "frames 5"));
        // In Spanish the alert's confirm button reads Sí, but it opens the same mail link.
        LanguageAssets.SetLanguage("Spanish");
        h.Run("click " + Opt + "Support");
        Assert.Contains(mail, h.Run("alert Sí"));

        h.Run("click " + Opt + "Credits", "frames 60");
        Assert.Contains("[WebView] http://anatomy-chart.example", h.Run("click UI Root/MainMenu/CreditsPanel/Website"));
        Assert.Equal(0, Player.ErrorCount);
    }

    // The advert shows both images; a click opens the app's store link and removes it.
    [Fact]
    public void AdvertShowsAndOpensStoreLink()
    {
        // The app's own entry wins over "default": its Links("", "") gives land.png and port.png,
        // which exist, while the default entry points at none- images and default- store links.
        var h = TestHost.AtMenu(wwwRoot: AdRoot());
        Assert.True(Host.Find(Ad + "/Content").gameObject.activeSelf);
        Assert.Equal("land", Host.Need<UITexture>(Ad + "/Content/Landscape").mainTexture.name);
        Assert.Equal("port", Host.Need<UITexture>(Ad + "/Content/Portrait").mainTexture.name);
        // The default host platform takes urlAND; a click opens it and destroys the advert within
        // a frame.
        Assert.Contains("[OpenURL] https://ads.example/android\n", h.Run("click " + Ad, "frames 1"));
        Assert.Null(Host.Find(Ad));
        Assert.Equal(0, Player.ErrorCount);
    }

    // Images whose LAST-MODIFIED time was seen are skipped on a later start, and the advert goes; new times show again (iOS link).
    [Fact]
    public void AdvertAlreadySeenIsSkippedByItsTime()
    {
        var www = AdRoot();
        // The first start records the images' modification times; the second, with the same data
        // kept, sees the same times and removes the advert.
        TestHost.AtMenu(wwwRoot: www);
        var h = TestHost.AtMenu(wwwRoot: www, keepData: true);
        Assert.Null(Host.Find(Ad));

        // Moving the files' write times a day ahead gives the images new modification times, so
        // the advert counts as unseen again.
        foreach (var f in Directory.GetFiles(Path.Combine(www, "ads.example")))
            File.SetLastWriteTimeUtc(f, DateTime.UtcNow.AddDays(1));
        // Started as IPhonePlayer, the advert opens urlIOS instead of the Android link.
        h = TestHost.AtMenu("IPhonePlayer", www, keepData: true);
        Assert.True(Host.Find(Ad + "/Content").gameObject.activeSelf);
        Assert.Contains("[OpenURL] https://ads.example/ios\n", h.Run("click " + Ad));
    }

    // A failed image request shows no advert and removes it; without the web it removes itself at once.
    [Fact]
    public void AdvertHiddenOnFailedImageOrNoNetwork()
    {
        var www = AdRoot();
        // With port.png gone, one of the two image requests fails, which is enough to drop the
        // advert.
        File.Delete(Path.Combine(www, "ads.example/port.png"));
        TestHost.AtMenu(wwwRoot: www);
        Assert.Null(Host.Find(Ad));

        // With no web root the advert exists until the explore scene has loaded, or for at most
        // 180 frames, and is gone one frame later.
        var h = TestHost.Start();
        for (int i = 0; i < 180 && Player.CurrentScene != "ExploreMode"; i++) h.Run("frames 1");
        Assert.NotNull(Host.Find(Ad));
        h.Run("frames 1");
        Assert.Null(Host.Find(Ad));
        Assert.Equal(0, Player.ErrorCount);
    }

    // UNITY_WWW_ROOT with the advert info ("default" and this app's entry) and two 1x1 PNGs.
    static string AdRoot()
    {
        // A fresh GUID folder per call keeps each test's files and modification times apart.
        var root = Path.Combine(Path.GetTempPath(), "anatomy-www-" + Guid.NewGuid().ToString("N"));
        var info = Path.Combine(root, "s3.amazonaws.com/example-advert");
        Directory.CreateDirectory(info);
        Directory.CreateDirectory(Path.Combine(root, "ads.example"));
        // p prefixes the store links and img prefixes the image file names, so the default and app
        // entries point at different files.
        string Links(string p, string img) =>
            $"{{\"urlAND\":\"https://ads.example/{p}android\",\"urlIOS\":\"https://ads.example/{p}ios\",\"landscape\":\"https://ads.example/{img}land.png\",\"portrait\":\"https://ads.example/{img}port.png\"}}";
        File.WriteAllText(Path.Combine(info, "info.txt"),
            $"{{\"default\":{Links("default-", "none-")},\"com.telranix.anatomychart\":{Links("", "")}}}");
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        foreach (var n in new[] { "land", "port" }) File.WriteAllBytes(Path.Combine(root, "ads.example", n + ".png"), png);
        return root;
    }
}
