/*
 * Drives the Explore scene through the test host's commands (click, track, wait, drag, pinch) and
 * checks MainController.i and SystemMetaData.i. Explore() starts explore mode from the menu and by
 * default reports the Chart target found; Opened() also taps the chart open and waits out its 5 s
 * opening. Go and On resolve scene paths with Host.Find on every call. On uses activeInHierarchy,
 * so an inactive parent makes it false. Most tests end by expecting no logged errors.
 */
using UnityEngine;
using Xunit;

// The ExploreMode menu, AR tracking, systems on the chart, dropdowns, sex, labels, moving the model.
public class ExploreTests
{
    /// <summary>
    /// Path prefix of the landscape HUD's controls for the open chart: the dropdowns, the sex
    /// buttons, Labels and Info.
    /// </summary>
    const string IH = "UI Root/HUD/Layout/Landscape/InteractablesH/";
    static MainController M => MainController.i;
    static GameObject Go(string path) => Host.Find(path).gameObject;
    static bool On(string path) => Go(path).activeInHierarchy;

    static Host Explore(bool tracked = true)
    {
        var h = TestHost.AtMenu();
        h.Run("click UI Root/MainMenu/MainPanel/Explore", "frames 1", "click UI Root/MainMenu/ExplorePanel/Start");
        if (tracked) h.Run("track Chart found");
        return h;
    }

    static Host Opened()
    {
        var h = Explore();
        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5");
        return h;
    }

    [Fact]
    public void MenuPanelsChangeOneFrameApartAndBackReturnsToTheMenu()
    {
        var h = TestHost.AtMenu();
        // Both clicks land in one frame, and right after them neither panel is active: a panel
        // change takes effect a frame later.
        h.Run("click UI Root/MainMenu/MainPanel/Options", "click UI Root/MainMenu/OptionsPanel/Credits");
        Assert.False(M.optionsPanel.gameObject.activeSelf || M.creditsPanel.gameObject.activeSelf);
        h.Run("frames 1", "click UI Root/MainMenu/CreditsPanel/Back", "frames 1", "click UI Root/MainMenu/OptionsPanel/Back");
        Assert.True(M.mainMenuPanel.gameObject.activeSelf);
        // Leaving the main panel hides it at once, but the loading panel only shows a frame later.
        h.Run("click UI Root/MainMenu/MainPanel/Explore");
        Assert.False(M.mainMenuPanel.gameObject.activeSelf || M.loadingExplorePanel.gameObject.activeSelf);
        h.Run("frames 1", "click UI Root/MainMenu/ExplorePanel/Start", "track Chart found",
            "click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5");
        Assert.False(M.mainMenu.activeSelf);
        Assert.Equal(MainController.AppMode.ExploreAR, M.cMode);

        // With the chart tracked, a first Menu press does not bring the menu up within a frame. A
        // second press four seconds later does, back in Menu mode with the chart closed.
        h.Run("click UI Root/HUD/Menu", "frames 1");
        Assert.False(M.mainMenu.activeSelf);
        h.Run("wait 4", "click UI Root/HUD/Menu");
        Assert.True(M.mainMenu.activeSelf && M.mainMenuPanel.gameObject.activeSelf);
        Assert.False(M.loadingExplorePanel.gameObject.activeSelf);
        Assert.Equal(MainController.AppMode.Menu, M.cMode);
        Assert.True(M.chartIsClosed);

        // With no tracker in view the first press goes straight to the menu and resets the model.
        h.Run("click UI Root/MainMenu/MainPanel/Explore", "frames 1", "click UI Root/MainMenu/ExplorePanel/Start",
            "click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5", "drag 640 360 740 360 10", "track Chart lost");
        // The open chart leaves the left hinge turned, so the identity checks after the press show
        // a reset.
        Assert.NotEqual(Quaternion.identity, M.digitalChartLeftHinge.transform.localRotation);
        h.Run("click UI Root/HUD/Menu", "frames 1");
        Assert.True(M.mainMenu.activeSelf && M.chartIsClosed);
        Assert.Equal(M.interactableStartPos.localPosition, M.systemDataTransform.transform.localPosition);
        Assert.Equal(Quaternion.identity, M.systemDataTransform.transform.localRotation);
        Assert.Equal(Quaternion.identity, M.digitalChartLeftHinge.transform.localRotation);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TrackersSwitchThePauseScreenHudsAndArObjects()
    {
        var h = Explore(false);
        // With nothing tracked the pause screen covers explore mode; the first chart sighting
        // hides it and stores hasScannedChart as 1.
        Assert.True(M.pauseScreen.activeSelf);
        h.Run("track Chart found");
        Assert.False(M.pauseScreen.activeSelf);
        Assert.True(M.HUD_Standard.activeSelf && M.standardARObjects.activeSelf);
        Assert.False(M.HUD_Placemat.activeSelf || M.placematARObjects.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("hasScannedChart"));
        // Losing the chart and finding the placemat swaps to the placemat HUD and AR objects.
        // Losing that too brings back the pause screen with the standard set.
        h.Run("track Chart lost", "track Placemat found");
        Assert.True(M.HUD_Placemat.activeSelf && M.placematARObjects.activeSelf);
        Assert.False(M.HUD_Standard.activeSelf || M.standardARObjects.activeSelf || M.pauseScreen.activeSelf);
        h.Run("track Placemat lost");
        Assert.True(M.pauseScreen.activeSelf && M.HUD_Standard.activeSelf && M.standardARObjects.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TappingASystemLoadsItAndTheOpenAreaOpensTheChart()
    {
        var h = Explore();
        // Area5 maps to the cardiovascular system: its male model loads, its fade object shows and
        // the AR finger is hidden.
        h.Run("click Chart/StandardAR/Area5", "wait 2");
        Assert.Equal(MainController.SystemChoice.CardioVascular, M.cSystem);
        Assert.Equal("Male_Cardiovascular", SystemMetaData.i.currentObject.name);
        Assert.Equal("Cardiovascular System", M.currentSystemLabel.text);
        Assert.True(On("Chart/StandardAR/Fade5"));
        Assert.False(On("Chart/StandardAR/Fade7") || M.ARFinger.activeSelf);

        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5");
        // The open hinges sit at 150 and 210 degrees about z, each 150 degrees from zero in
        // opposite directions.
        Assert.Equal(150, M.digitalChartLeftHinge.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(210, M.digitalChartRightHinge.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(M.interactableEndPos.localPosition, M.systemDataTransform.transform.localPosition);
        Assert.True(M.chartColliders[1].activeSelf && M.interactablesH.activeSelf);

        // Back closes the chart within 4 s, restoring the closed colliders, a flat hinge and the
        // start position.
        h.Run("click UI Root/HUD/Back", "wait 4");
        Assert.True(M.chartIsClosed && M.chartColliders[0].activeSelf);
        Assert.Equal(0, M.digitalChartLeftHinge.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(M.interactableStartPos.localPosition, M.systemDataTransform.transform.localPosition);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void DropdownsZoomToAPartAndChooseASystem()
    {
        var h = Opened();
        var zoom = Go(IH + "ZoomDropdown").transform;
        // An open dropdown sits at y −20 and a closed one at −320, a 300-unit slide that has
        // finished after one second.
        h.Run("click " + IH + "ZoomDropdown", "wait 1");
        Assert.Equal(-20, zoom.localPosition.y, 1);
        // Item3 chooses the arm zoom: the positioner moves to ZoomPositionsAR[3], objectZooms[3]
        // replaces objectZooms[0] and the dropdown's Icon3 shows.
        h.Run("click " + IH + "ZoomDropdown/Item3", "wait 1.5");
        Assert.Equal(-320, zoom.localPosition.y, 1);
        Assert.Equal(MainController.BodyZoom.Arm, M.cBodyZoom);
        Assert.Equal(SystemMetaData.i.ZoomPositionsAR[3].localPosition, SystemMetaData.i.objectPositioner.transform.localPosition);
        Assert.True(SystemMetaData.i.objectZooms[3].activeSelf && On(IH + "ZoomDropdown/Icon3"));
        Assert.False(SystemMetaData.i.objectZooms[0].activeSelf);

        // Item7 picks the respiratory system, which also drops the zoom back to the whole body.
        h.Run("click " + IH + "SystemDropdown", "wait 1", "click " + IH + "SystemDropdown/Item7", "wait 2");
        Assert.Equal(MainController.SystemChoice.Respiratory, M.cSystem);
        Assert.Equal("Male_Respiratory", SystemMetaData.i.currentObject.name);
        Assert.Equal(MainController.BodyZoom.Body, M.cBodyZoom);
        Assert.True(On(IH + "SystemDropdown/Icon7"));

        // Whole-body-only systems refuse the zoom dropdown; Close shuts an open one.
        h.Run("click " + IH + "ZoomDropdown", "wait 1");
        Assert.Equal(-320, zoom.localPosition.y, 1);
        h.Run("click " + IH + "SystemDropdown", "wait 1", "click " + IH + "SystemDropdown/Close", "wait 1");
        Assert.Equal(-320, Go(IH + "SystemDropdown").transform.localPosition.y, 1);

        // A chart tap on a whole-body-only system drops a part zoom too.
        h.Run("click Chart/StandardAR/Area5", "wait 2", "click " + IH + "ZoomDropdown", "wait 1", "click " + IH + "ZoomDropdown/Item1", "wait 1.5",
            "click Chart/StandardAR/Area2", "wait 2");
        Assert.Equal("Male_Respiratory", SystemMetaData.i.currentObject.name);
        Assert.True(SystemMetaData.i.objectZooms[0].activeSelf);
        Assert.False(SystemMetaData.i.objectZooms[1].activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void SexButtonsLoadTheOtherModelOnlyWithTheChartOpen()
    {
        var h = Explore();
        // With the chart still closed the Female button is ignored and the male model stays
        // selected.
        h.Run("click " + IH + "Female", "wait 1");
        Assert.True(M.maleSelected);
        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5", "click " + IH + "Female", "wait 2");
        Assert.False(M.maleSelected);
        Assert.Equal("Female_Skeletal", SystemMetaData.i.currentObject.name);
        // The chosen sex's button turns green and the other turns white.
        Assert.Equal(Color.green, M.femaleButton[0].color);
        Assert.Equal(Color.white, M.maleButton[0].color);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void LabelsStayOffWhileLockedAndShowTheSetWithAFingerOnceBought()
    {
        var h = Opened();
        var holder = SystemMetaData.i.labelHolder;
        // Item7 selects respiratory; without the full product the Labels button leaves the label
        // holder hidden.
        h.Run("click " + IH + "SystemDropdown", "wait 1", "click " + IH + "SystemDropdown/Item7", "wait 2", "click " + IH + "Labels", "frames 1");
        Assert.False(holder.activeSelf);

        AppStore.MarkOwned(IAPHandler.fullModeProductID);
        IAPHandler.MakePurchase(IAPHandler.fullModeProductID);
        // Once bought, Labels shows the respiratory set within two frames, with a tutorial finger
        // placed on its first label.
        h.Run("click " + IH + "Labels", "frames 2");
        Assert.True(holder.activeSelf && SystemMetaData.i.respiratoryLabels.activeSelf);
        var finger = holder.GetComponentInChildren<LabelTutorialFinger>();
        Assert.True((SystemMetaData.i.respiratoryLabels.transform.GetChild(0).position - finger.transform.position).magnitude < 1e-3f);

        // Item6, zoom Item4 and Female switch the shown labels to femaleSkeletalLabels[3], hiding
        // the male and respiratory sets.
        h.Run("click " + IH + "SystemDropdown", "wait 1", "click " + IH + "SystemDropdown/Item6", "wait 2",
            "click " + IH + "ZoomDropdown", "wait 1", "click " + IH + "ZoomDropdown/Item4", "wait 1.5", "click " + IH + "Female", "wait 2");
        Assert.True(SystemMetaData.i.femaleSkeletalLabels[3].activeSelf);
        Assert.False(SystemMetaData.i.maleSkeletalLabels[3].activeSelf || SystemMetaData.i.respiratoryLabels.activeSelf);

        // Selecting a node ends the tutorial: the finger is gone once the labels come back.
        h.Run("click Chart/StandardAR/ARPivot/SystemMetaData/LabelHolder/FemaleSkeletal_Leg/Femur", "frames 2");
        Assert.True(M.theViewer.gameObject.activeSelf);
        h.Run("click UI Root/Viewer/Close", "wait 2");
        Assert.Null(holder.GetComponentInChildren<LabelTutorialFinger>());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void DragTurnsThePivotAndPinchScalesWithinItsClamps()
    {
        var h = Explore();
        // A pinch before the chart opens is ignored, and the pivot keeps unit scale.
        h.Run("pinch 640 360 300");
        Assert.Equal(Vector3.one, M.augmentedObjectPivot.localScale);
        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 5", "drag 640 360 740 360 10");
        // The 100 px drag to the right is expected to leave the pivot's z angle at 260.
        Assert.Equal(260, M.augmentedObjectPivot.localRotation.eulerAngles.z, 1);
        // Two large pinch-ins stop at the lower clamp of 0.3; a 3000 px pinch-out stops at the
        // upper clamp of 7.
        h.Run("pinch 640 360 -190", "pinch 640 360 -190");
        Assert.Equal(0.3f, M.augmentedObjectPivot.localScale.x, 3);
        h.Run("pinch 640 360 3000 30");
        Assert.Equal(7, M.augmentedObjectPivot.localScale.x, 3);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void ATapOnASystemIsSwallowedWhileTheChartAnimates()
    {
        var h = Explore();
        // Area0 is tapped 1.5 s into the 5 s opening. Four seconds later the system is skeletal
        // with the male skeletal model, the chart is open and no swap is in progress.
        h.Run("click Chart/StandardAR/ClosedColliders/OpenChart", "wait 1.5", "click Chart/StandardAR/Area0", "wait 4");
        Assert.Equal(MainController.SystemChoice.Skeletal, M.cSystem);
        Assert.Equal("Male_Skeletal", SystemMetaData.i.currentObject.name);
        Assert.False(M.chartIsClosed || M.swappingObjects);
    }

    [Fact]
    public void TrackersFoundWhileTheViewerIsOpenAreReplayedAfterItCloses()
    {
        var h = Opened();
        // Opening the viewer with Info leaves knownTrackers empty, so sightings made while it is
        // open go to queuedTrackers.
        h.Run("click " + IH + "Info", "frames 1");
        Assert.True(M.theViewer.gameObject.activeSelf);
        Assert.Empty(M.knownTrackers);
        h.Run("track Chart lost", "track Chart found");
        Assert.Equal(new[] { Go("Chart") }, M.queuedTrackers);
        // Closing the viewer moves the queued chart into knownTrackers within a frame and hides
        // the pause screen.
        h.Run("click UI Root/Viewer/Close", "frames 1");
        Assert.Equal(new[] { Go("Chart") }, M.knownTrackers);
        Assert.Empty(M.queuedTrackers);
        Assert.False(M.pauseScreen.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }
}
