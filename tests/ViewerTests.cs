/*
 * Tests the content viewer and the video list by scripting clicks, drags, pinches and chart
 * tracking on a host started at the menu. Explore buys the product if asked, enters explore mode,
 * tracks the chart, runs any extra steps and then opens the chart. CardioZoomed and Zoomed build
 * on it to select an area and a zoom level. Assertions read MainController.i state, label texts,
 * transforms, PlayerPrefs and the returned log.
 */
using UnityEngine;
using Xunit;

// The viewer (definitions, voice-over, fullscreen, moves, close) and the videos.
public class ViewerTests
{
    /// <summary>
    /// Path prefixes end with a slash so that child names can be appended directly.
    /// </summary>
    const string IH = "UI Root/HUD/Layout/Landscape/InteractablesH/", V = "UI Root/Viewer/", VP = "UI Root/MainMenu/VideosPanel/";
    const string Cardio = "Chart/StandardAR/ARPivot/SystemMetaData/LabelHolder/MaleCardio_Torso/";
    static MainController M => MainController.i;
    /// <summary>
    /// A missing path throws instead of returning false, because .gameObject is read from the
    /// result of Find.
    /// </summary>
    static bool On(string path) => Host.Find(path).gameObject.activeInHierarchy;

    static void Buy()
    {
        // The product is marked owned first so that the purchase succeeds.
        AppStore.MarkOwned(IAPHandler.fullModeProductID);
        IAPHandler.MakePurchase(IAPHandler.fullModeProductID);
    }

    /// <summary>
    /// The extra steps run after the chart is tracked and before it is opened, so they act on the
    /// closed chart.
    /// </summary>
    static Host Explore(bool bought, params string[] more)
    {
        var h = TestHost.AtMenu();
        if (bought) Buy();
        h.Run("click UI Root/MainMenu/MainPanel/Explore", "frames 1", "click UI Root/MainMenu/ExplorePanel/Start", "track Chart found");
        h.Run(more);
        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5");
        return h;
    }

    /// <summary>
    /// Area5 is clicked before the zoom is chosen; the label tests use it as the cardio area.
    /// </summary>
    static Host CardioZoomed(bool bought, int zoom) => Zoomed(Explore(bought, "click Chart/StandardAR/Area5", "wait 2"), zoom);

    static Host Zoomed(Host h, int zoom)
    {
        // Picks entry ItemN of the zoom dropdown and waits for the change to settle.
        h.Run("click " + IH + "ZoomDropdown", "wait 1", "click " + IH + "ZoomDropdown/Item" + zoom, "wait 1.5");
        return h;
    }

    [Fact]
    public void InfoOpensTheViewerWithTextsAndVoiceOverGoesFullscreenMovesAndCloses()
    {
        var h = Explore(false);
        h.Run("click " + IH + "Info", "frames 1");
        var v = M.theViewer;
        var model = M.systemDataTransform;
        Assert.True(v.gameObject.activeSelf && !On("UI Root/HUD/Layout"));
        Assert.Equal("Skeletal System", v.titleLabels[0].text);
        Assert.Equal(NodeDescriptors.allDefinitions["08_Skeletal"], v.descriptionLabels[0].text);
        Assert.Equal("SKEL-uh-tul SIS-tum", v.pronounciationLabels[0].text);
        // Opening the viewer moves the model under viewerScaler on layer 8 at scale 65; Close must
        // undo both the parent and the layer.
        Assert.Equal(M.viewerScaler, model.transform.parent);
        Assert.Equal(8, model.layer);
        Assert.Equal(new Vector3(65, 65, 65), M.viewerScaler.localScale);
        Assert.Equal(Vector3.one, M.viewerPivot.localScale);
        var audio = v.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying && audio.clip.name == "08_Skeletal" && v.audioButtons[0].activeSelf);

        h.Run("click " + V + "Fullscreen");
        // Fullscreen centres the pivot at X = 0, and leaving it restores -0.25.
        Assert.Equal(0, v.pivotPositoner.positionByX);
        Assert.True(On(V + "ExitFullscreen") && !On(V + "Title") && !On(V + "Fullscreen"));
        h.Run("click " + V + "ExitFullscreen");
        Assert.Equal(-0.25f, v.pivotPositoner.positionByX);
        Assert.True(On(V + "Title") && On(V + "Fullscreen") && !On(V + "ExitFullscreen"));

        // A ten-step drag from (900,100) to (800,580) turns the pivot to a yaw of 100 and pans it
        // to y = 240. Both values are compared to one decimal place.
        h.Run("drag 900 100 800 580 10");
        Assert.Equal(100, M.viewerPivot.localRotation.eulerAngles.y, 1);
        Assert.Equal(240, M.viewerPanner.localPosition.y, 1);
        // The full-height drag adds only 125, reaching 365 rather than going further.
        h.Run("drag 900 0 900 720 4");
        Assert.Equal(365, M.viewerPanner.localPosition.y, 1);
        // The two inward pinches are expected to end at scale 0.3 with the pan reset to 0, and the
        // large outward pinch at scale 3.
        h.Run("pinch 900 360 -190", "pinch 900 360 -190");
        Assert.Equal(0.3f, M.viewerPivot.localScale.x, 3);
        Assert.Equal(0, M.viewerPanner.localPosition.y);
        h.Run("pinch 900 360 3000 30");
        Assert.Equal(3, M.viewerPivot.localScale.x, 3);

        h.Run("click " + V + "Close", "frames 1");
        Assert.Equal(MainController.AppMode.ExploreAR, M.cMode);
        Assert.Equal(M.augmentedObjectPivot, model.transform.parent);
        Assert.Equal(0, model.layer);
        Assert.True(!v.gameObject.activeSelf && On("UI Root/HUD/Layout"));
        Assert.Equal(0, Player.ErrorCount);
    }

    // Labels and video labels show only once bought; a label opens the viewer scaled for system and zoom; no clip hides the audio; the same label keeps the viewer.
    [Fact]
    public void ALabelOpensItsDefinitionAndTheSameLabelAgainKeepsTheViewer()
    {
        // Without the purchase, the cardio labels stay hidden. A second, bought host is then
        // started from scratch.
        var h = CardioZoomed(false, 2);
        Assert.False(On(Cardio + "Heart") || On(Cardio + "HeartVideo"));
        h = CardioZoomed(true, 2);
        h.Run("click " + Cardio + "Heart", "frames 2");
        var v = M.theViewer;
        Assert.Equal("Heart", v.titleLabels[0].text);
        Assert.Equal(NodeDescriptors.allPronounce["lbl_Heart"], v.pronounciationLabels[0].text);
        // The expected scale is 1.4 for the cardio area at zoom 2; the audio button hides because
        // this label has no clip.
        Assert.Equal(1.4f, M.viewerPivot.localScale.x, 3);
        Assert.False(v.audioButtons[0].activeSelf);

        // Clicks the viewer's own copy of the same label; this should log "Same Label" and start
        // no voice-over.
        var log = h.Run("click " + V + "ViewerPivot/PanObject/ScaleAdjuster/SystemMetaData/LabelHolder/MaleCardio_Torso/Heart", "frames 2");
        Assert.Contains("Same Label", log);
        Assert.DoesNotContain("voiceover", log);
        Assert.True(v.gameObject.activeSelf && v.titleLabels[0].text == "Heart");
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheViewerClosesBackToDigitalMode()
    {
        var h = TestHost.AtMenu();
        Buy();
        h.Run("click UI Root/MainMenu/MainPanel/Digital", "frames 1", "click UI Root/MainMenu/VRPanel/Start", "wait 1",
            "click " + IH + "Info", "frames 1", "click " + V + "Close", "frames 1");
        Assert.Equal(MainController.AppMode.ExploreDigital, M.cMode);
        Assert.Equal(M.digitalObjectPivot, M.systemDataTransform.transform.parent);
        Assert.Equal(0, Player.ErrorCount);
    }

    // A locked entry shows the hint; a video label plays and unlocks its video, which stays unlocked after a restart.
    [Fact]
    public void AVideoLabelUnlocksItsVideoForGood()
    {
        var h = TestHost.AtMenu();
        // A locked video entry shows its lock and the FindVideos hint and plays nothing.
        var log = h.Run("click UI Root/MainMenu/MainPanel/Videos", "click " + VP + "Heart", "frames 2");
        Assert.True(On(VP + "Heart/Lock") && On(VP + "FindVideos"));
        Assert.DoesNotContain("[Movie]", log);

        h = CardioZoomed(true, 2);
        log = h.Run("click " + Cardio + "HeartVideo", "frames 3");
        Assert.Contains("[Movie] Videos/Heart.m4v", log);
        Assert.Equal(1, PlayerPrefs.GetInt("VideoPlayed_Heart"));

        // keepData reuses the same persistentDataPath, so the restarted host still sees the Heart
        // video as played. Heart then plays directly while Brain stays locked.
        h = TestHost.AtMenu(keepData: true);
        log = h.Run("click UI Root/MainMenu/MainPanel/Videos", "click " + VP + "Heart", "frames 3");
        Assert.Contains("[Movie] Videos/Heart.m4v", log);
        Assert.False(On(VP + "Heart/Lock") || On(VP + "FindVideos"));
        Assert.True(On(VP + "Brain/Lock"));
        Assert.Equal(0, Player.ErrorCount);
    }

    // The viewer's notification offers the video of the label set shown (cardio leg: the heart) and plays it.
    [Fact]
    public void TheViewerNotificationPlaysTheVideoOfTheLabelsShown()
    {
        var h = Explore(false);
        h.Run("click " + IH + "Info", "frames 2");
        // At the default zoom the notification's collider is off, so it cannot be clicked.
        Assert.False(Host.Find(V + "VideoNotification").GetComponent<Collider>().enabled);
        h.Run("click " + V + "Close", "frames 1");
        // After switching to zoom 4, the notification plays the Skeletal video and marks it as
        // played.
        Zoomed(h, 4).Run("click " + IH + "Info", "frames 2");
        var log = h.Run("click " + V + "VideoNotification", "frames 3");
        Assert.Contains("[Movie] Videos/Skeletal.m4v", log);
        Assert.Equal(1, PlayerPrefs.GetInt("VideoPlayed_Skeletal"));
        Assert.Equal(0, Player.ErrorCount);
    }

    // Every node of the scenes and prefabs has a data.csv row; a missing key is reported and that node skipped.
    [Fact]
    public void AMissingDataKeyIsReportedAndSkipped()
    {
        // Start is used without frames so that the bad prefab is added before any node data is
        // loaded.
        var h = TestHost.Start();
        var bad = new GameObject[1];
        Player.Build(() =>
        {
            bad[0] = new GameObject("BadNode");
            bad[0].AddComponent<Node>();
            bad[0].AddComponent<NodeDefinitionHelper>().key = "lbl_Nope";
            Player.AddPrefab("BadNode", bad[0]);
        });
        var log = h.Run("frames 180");
        // The error names the key and then the node's path; the node's element is left empty.
        Assert.Contains("[Error] lbl_Nope : not a valid key\n/BadNode", log);
        Assert.Equal("", bad[0].GetComponent<NodeDefinitionHelper>().element);
        var nodes = (Node[])Object.FindObjectsOfTypeIncludingAssets(typeof(Node));
        // Every other node, of which there are more than 50, must still receive a non-empty
        // element.
        Assert.True(nodes.Length > 50);
        foreach (var n in nodes)
            if (n.gameObject != bad[0]) Assert.NotEqual("", n.GetComponent<NodeDefinitionHelper>().element);
    }
}
