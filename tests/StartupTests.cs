using System.IO;
using UnityEngine;
using Xunit;

public class StartupTests
{
    // The remote texts are fetched into persistentDataPath, the Android datasets are copied,
    // the loading bar follows the scene load, and ExploreMode's main menu shows.
    [Fact]
    public void StartupFetchesTextsCopiesDatasetsAndReachesTheMenu()
    {
        var web = Path.Combine(Path.GetTempPath(), "anatomy-web-" + System.Guid.NewGuid().ToString("N"));
        var texts = Path.Combine(web, "cdn.example/translations/anatomychart");
        Directory.CreateDirectory(texts);
        File.WriteAllText(Path.Combine(texts, "anatomy_texts.csv"), "key|English|Spanish\nhuman_body|Human Body|Cuerpo Humano\n");

        var host = TestHost.Start("Android", web);
        var bar = Host.Need<UISlider>("UI Root/LoadingBar");
        bool between = false;
        for (int i = 0; i < 120 && Player.CurrentScene == "Preloader"; i++)
        {
            host.Run("frames 1");
            if (bar) between |= bar.value > 0 && bar.value < 1;
        }
        host.Run("frames 60");

        Assert.True(File.Exists(Path.Combine(TestHost.Dir, "localization_text.csv")));
        Assert.True(File.Exists(Path.Combine(TestHost.Dir, "Vuforia/AnatomyChart.xml")));
        Assert.True(File.Exists(Path.Combine(TestHost.Dir, "Vuforia/AnatomyChart.dat")));
        Assert.True(between);
        Assert.Equal("ExploreMode", Player.CurrentScene);
        Assert.True(MainController.i.mainMenu.activeInHierarchy);
        Assert.Equal(0, Player.ErrorCount);
    }

    // Without a served web root the download fails, nothing is written and the start goes on.
    [Fact]
    public void StartupWithoutNetworkStillReachesTheMenu()
    {
        var host = TestHost.AtMenu();
        Assert.False(File.Exists(Path.Combine(TestHost.Dir, "localization_text.csv")));
        Assert.False(Directory.Exists(Path.Combine(TestHost.Dir, "Vuforia")));
        Assert.True(MainController.i.mainMenu.activeInHierarchy);
        Assert.Equal(0, Player.ErrorCount);
    }
}
