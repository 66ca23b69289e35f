using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    const string M = "UI Root/MainMenu/MainPanel/", P = M + "Language/";

    static string Text(string path) => Host.Need<UILabel>(path).text;

    // The Spanish button switches labels, buttons, flag, images, chart images and the system title;
    // the choice is stored and a restarted host starts in Spanish.
    [Fact]
    public void SpanishButtonSwitchesEverythingAndSurvivesARestart()
    {
        var h = TestHost.AtMenu();
        var english = Host.Need<UIButton>(P + "English");
        Assert.Equal(Color.green, english.defaultColor);
        h.Run("click " + P + "Spanish", "frames 3");

        Assert.Equal("Juego", Text(M + "Game/Label"));
        Assert.Equal("Idioma: Español", Text(P + "Label"));
        Assert.Equal(Color.green, Host.Need<UIButton>(P + "Spanish").defaultColor);
        Assert.Equal(Color.white, english.defaultColor);
        Assert.Equal("Spanish", Host.Need<UITexture>(P + "Flag").mainTexture.name);
        Assert.Same(Resources.Load<Texture2D>("images/Spanish/logo"), Host.Need<UITexture>(M + "Logo").mainTexture);
        Assert.False(Host.Find("UI Root/MainMenu/CreditsPanel/VoiceCredits").gameObject.activeSelf);
        Assert.True(Host.Find("UI Root/MainMenu/CreditsPanel/TranslationCredits").gameObject.activeSelf);
        var sw = Host.Need<ChartImageSwapper>("Chart/ChartImage");
        foreach (var m in new[] { sw.TL, sw.TR, sw.BL, sw.BR }) Assert.Equal("Spanish", m.mainTexture.name);
        Assert.Same(ChartImageSwapper.mainTexture, Host.Need<UITexture>(M + "ChartPicture").mainTexture);
        Assert.Same(ChartImageSwapper.mainTexture, Host.Need<Renderer>("VRWorld/ChartBoard").material.mainTexture);
        Assert.Equal("Sistema Esquelético", MainController.i.currentSystemLabel.text);
        Assert.Equal(0, Player.ErrorCount);

        TestHost.AtMenu(keepData: true);
        Assert.Equal("Juego", Text(M + "Game/Label"));
        Assert.Equal(Color.green, Host.Need<UIButton>(P + "Spanish").defaultColor);
        Assert.Equal("Spanish", Host.Need<UITexture>(P + "Flag").mainTexture.name);
    }

    // In English a useOriginalForEnglish label keeps the scene's text; the "menu" sub-dictionary wins over
    // the main table; an unknown language is refused with a warning and nothing changes.
    [Fact]
    public void TableRules()
    {
        TestHost.AtMenu();
        Assert.Equal("Human Anatomy Chart", Text(M + "Title"));
        Assert.Equal("Explore the Chart", Text(M + "Explore/Label"));

        var was = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { LanguageAssets.SetLanguage("French"); } finally { Console.SetOut(was); }
        Assert.Contains("[Warning] Language does not exist", log.ToString());
        Assert.Equal("English", LanguageAssets.currentLanguage);
        Assert.Equal("Game", Text(M + "Game/Label"));
    }

    // A localization_text.csv fetched at start-up replaces the built-in table; a key it lacks leaves
    // the label's text as it was and warns; a stored language it lacks reads English.
    [Fact]
    public void DownloadedTextsReplaceTheBuiltInTable()
    {
        var web = Path.Combine(Path.GetTempPath(), "anatomy-web-" + Guid.NewGuid().ToString("N"));
        var dir = Path.Combine(web, "cdn.example/translations/anatomychart");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "anatomy_texts.csv"), "key|English|Spanish\nmenu_game|Play|Jugar\n");

        var h = TestHost.Start(null, web);
        var log = h.Run("frames 180");
        Assert.Equal("Play", Text(M + "Game/Label"));
        Assert.Contains("[Warning] No text found for Key 'menu_title': UI Root/MainMenu/MainPanel/Title", log);

        h.Run("click " + P + "Spanish", "frames 3");
        Assert.Equal("Jugar", Text(M + "Game/Label"));
        Assert.Equal("Human Anatomy Chart", Text(M + "Title"));
        Assert.Equal(0, Player.ErrorCount);

        // Texts fetched later lack Spanish: the stored Spanish choice reads the English column.
        File.WriteAllText(Path.Combine(dir, "anatomy_texts.csv"), "key|English\nmenu_game|Play\n");
        TestHost.Start(null, web, keepData: true).Run("frames 180");
        TestHost.AtMenu(keepData: true);
        Assert.Equal("Play", Text(M + "Game/Label"));
        Assert.Equal(0, Player.ErrorCount);
    }
}
