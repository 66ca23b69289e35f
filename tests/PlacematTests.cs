/*
 * Checks placemat mode end to end: tracking the placemat, the start trigger's door intro, loading
 * body systems from the HUD buttons or from placemat nodes, and the gender, zoom, label, drag,
 * pinch and cadaver controls. Every test begins with Tracked, which reaches explore mode with the
 * placemat found and the key window closed. The P and S shortcuts read live state on each access,
 * so S always names whichever system the controller holds at that moment, and a test keeps the
 * older one in a local to compare.
 */
using UnityEngine;
using Xunit;

// Placemat mode (PlacematTrackerBehaviour, PlacematController, Anatomy_SystemMetaData, MetaDataSubObject, AnatomyUIPlacemat).
public class PlacematTests
{
    const string UI = "UI Root/HUDPlacemat/Interactive/";
    static PlacematController P => MainController.i.placematARObjects.GetComponent<PlacematController>();
    static Anatomy_SystemMetaData S => P.currentSystem;
    /// <summary>
    /// A 1e-3 tolerance absorbs float error after transforms are composed through the hierarchy.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3f, a + " vs " + b);
    /// <summary>
    /// The button backgrounds show selection by colour: green for the chosen option, white for the
    /// others.
    /// </summary>
    static Color Bg(string path) => Host.Find(UI + path + "/Background").GetComponent<UIWidget>().color;

    // In explore mode with the placemat tracked; the key window it opens on an unauthorized device is closed.
    static Host Tracked()
    {
        var h = TestHost.AtMenu();
        h.Run("click UI Root/MainMenu/MainPanel/Explore", "frames 1", "click UI Root/MainMenu/ExplorePanel/Start",
            "track Placemat found", "click UI Root/AuthWindow/KeyEntry/Close", "frames 1");
        return h;
    }

    [Fact]
    public void StartTriggerPlaysTheIntroAndTheButtonsDriveTheModel()
    {
        var h = Tracked();
        Assert.True(PlacematTrackerBehaviour.usingPlacemat && MainController.i.HUD_Placemat.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("usingPlacemat"));
        Assert.False(P.interactiveUI.activeSelf);
        h.Run("click Placemat/PlacematAR/StartTrigger", "frames 1");
        Assert.False(P.startTriggerPrompt.activeSelf);
        // Both extremes start at 0 and are tracked over 240 frames: door1 must reach -3 and door2
        // +3 while opening, and door2 then settles at 1.
        float min = 0, max = 0;
        for (int i = 0; i < 240; i++)
        {
            h.Run("frames 1");
            min = Mathf.Min(min, P.door1.localPosition.x);
            max = Mathf.Max(max, P.door2.localPosition.x);
        }
        Assert.Equal(-3, min, 2);
        Assert.Equal(3, max, 2);
        Assert.Equal(1, P.door2.localPosition.x, 3);
        Assert.True(P.interactiveUI.activeSelf && S.name.StartsWith("09_All"));
        Assert.False(P.startTrigger.activeSelf);

        // The loaded model turns by itself once its intro animation has played.
        var turned = S.objectRotation.transform.localRotation;
        h.Run("frames 30");
        Assert.NotEqual(turned, S.objectRotation.transform.localRotation);

        // Sys5 loads the muscular system, sets the controller's system choice, enlarges button 5
        // to 1.25 and colours its icon green.
        h.Run("click " + UI + "Sys5", "wait 1");
        Assert.StartsWith("05_Muscular", S.name);
        Assert.Equal(MainController.SystemChoice.Muscular, MainController.i.cSystem);
        Assert.Equal(Vector3.one * 1.25f, P.systemButtons[5].transform.localScale);
        Assert.Equal(Color.green, P.systemButtons[5].transform.Find("Icon").GetComponent<UIWidget>().color);
        Assert.Equal("Muscular System", P.infoPanel_SystemLabel.text);

        // Zoom3 with Female shows the arm pieces in place of the whole body and moves the
        // positioner to pivot 3.
        h.Run("click " + UI + "ZoomPanel/Zoom3", "click " + UI + "Female", "frames 1");
        Assert.True(S.armObjects[0].activeSelf && !S.wholeBodyObjects[0].activeSelf);
        Near(S.pivotPositions[3].position, S.positionerObject.position);
        Assert.Equal(Color.green, Bg("Female"));
        Assert.Equal(Color.white, Bg("Male"));
        // The sub-object's parts joined the parent's lists.
        Assert.True(S.femaleObjects[1].activeSelf && S.armObjects[1].activeSelf && !S.maleObjects[1].activeSelf);

        h.Run("click " + UI + "LabelsToggle", "frames 1");
        Assert.False(S.labelsToggler.activeSelf);
        h.Run("click " + UI + "LabelsToggle", "frames 1");
        Assert.True(S.labelsToggler.activeSelf);

        // Info opens the viewer with the node data at index 5, the same index as the Sys5 button.
        h.Run("click " + UI + "Info", "frames 2");
        Assert.True(MainController.i.theViewer.gameObject.activeSelf);
        Assert.Same(P.nodeDataObjects[5], MainController.i.activeNodeData);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void DragTurnsPinchScalesAndCadaverLaysTheModelFlat()
    {
        var h = Tracked();
        h.Run("click Placemat/PlacematAR/03_Cardiovascular", "wait 1");
        var rot = S.objectRotation.transform;
        h.Run("frames 1");
        var before = rot.localRotation;
        // Dragging turns the model by hand and switches off its automatic rotation.
        h.Run("drag 640 360 740 360 10");
        Assert.False(S.objectRotation.enabled);
        Assert.True(Quaternion.Angle(before, rot.localRotation) > 5);
        // Outside cadaver view a pinch scales the rotating object itself: two inward pinches end
        // at 0.25 and one outward pinch at 2.5.
        h.Run("pinch 640 360 -190", "pinch 640 360 -190");
        Assert.Equal(0.25f, rot.localScale.x, 3);
        h.Run("pinch 640 360 800");
        Assert.Equal(2.5f, rot.localScale.x, 3);

        // Cadaver view puts the system under a new pivot at (0, 8, 0), offsets it 14 on x, lays it
        // flat at Euler (90, -90, 0) and resets the object's scale to one.
        h.Run("click " + UI + "Cadaver", "frames 1");
        var pivot = S.transform.parent;
        Assert.NotSame(P.systemParent, pivot);
        Near(new Vector3(0, 8, 0), pivot.localPosition);
        Near(new Vector3(14, 0, 0), S.transform.localPosition);
        Assert.True(Quaternion.Angle(Quaternion.Euler(90, -90, 0), S.transform.localRotation) < 0.01f);
        Assert.Equal(Vector3.one, rot.localScale);
        Assert.Equal(Color.green, P.cadaverButtonBG.color);
        // In cadaver view the pinch scales the pivot instead, 1.5 after the outward pinch and 0.5
        // after two inward ones, while the object stays at unit scale.
        h.Run("pinch 640 360 800");
        Assert.Equal(1.5f, pivot.localScale.x, 3);
        Assert.Equal(Vector3.one, rot.localScale);
        h.Run("pinch 640 360 -190", "pinch 640 360 -190");
        Assert.Equal(0.5f, pivot.localScale.x, 3);

        h.Run("click " + UI + "Cadaver", "wait 1");
        Assert.Same(P.systemParent, S.transform.parent);
        // Unity's bool conversion is false for a destroyed object, so this shows that leaving
        // cadaver view removed the pivot.
        Assert.False(pivot);
        Assert.Equal(Color.white, P.cadaverButtonBG.color);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void ARepeatLoadsNothingAndANodeNotInTheListSelectsNoSystem()
    {
        var h = Tracked();
        h.Run("click Placemat/PlacematAR/05_Muscular", "wait 1");
        var first = S;
        // Selecting the system already loaded logs no loading and keeps the same instance.
        Assert.DoesNotContain("loading", h.Run("click " + UI + "Sys5", "wait 1"));
        Assert.Same(first, S);

        var choice = MainController.i.cSystem;
        // The node carries a system's name but is not in the controller's list; tapping it unloads
        // the current system, leaves the system choice as it was and resets every button and icon.
        var go = new GameObject("05_Muscular");
        go.transform.SetParent(P.transform, false);
        go.transform.localPosition = new Vector3(0, 0, -4);
        Make.Box(go, 2, 0.1f, 1.2f);
        go.AddComponent<PlacematCollider>();
        go.AddComponent<NodeDefinitionHelper>();
        go.AddComponent<Node>();
        // The node's world position is projected to screen pixels so the tap lands on its
        // collider.
        var at = Camera.main.WorldToScreenPoint(go.transform.position);
        h.Run($"tap {(int)at.x} {(int)at.y}", "wait 1");
        Assert.False(first);
        Assert.Equal(choice, MainController.i.cSystem);
        Assert.DoesNotContain(P.systemToggleIcons, i => i.activeSelf);
        Assert.DoesNotContain(P.systemButtons, b => b.transform.localScale != Vector3.one);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void GenderAndZoomCarryOverUntilASystemWithoutPieces()
    {
        var h = Tracked();
        // Zoom 1 and the female choice are set on the cardiovascular system and must carry over to
        // the skeletal one loaded by Sys8.
        h.Run("click Placemat/PlacematAR/03_Cardiovascular", "wait 1", "click " + UI + "ZoomPanel/Zoom1", "click " + UI + "MaleChoice",
            "click " + UI + "FemaleChoice", "click " + UI + "Sys8", "wait 1");
        Assert.StartsWith("08_Skeletal", S.name);
        Assert.True(S.headObjects[0].activeSelf && S.femaleObjects[0].activeSelf && !S.maleObjects[0].activeSelf);
        Near(S.pivotPositions[1].position, S.positionerObject.position);
        Assert.True(P.zoomToggleIcons[1].activeSelf && P.zoomPanel.activeSelf);
        Assert.Equal(Color.green, Bg("FemaleChoice"));

        // Sys1 has no zoom pieces, so the zoom panel and the body-part choices hide and the whole
        // body shows, but the female choice stays.
        h.Run("click " + UI + "Sys1", "wait 1");
        Assert.False(P.zoomPanel.activeSelf || P.placematBodySystems.bodyPartChoices[0].activeSelf);
        Assert.True(S.wholeBodyObjects[0].activeSelf && !S.headObjects[0].activeSelf && P.zoomToggleIcons[0].activeSelf);
        Assert.True(S.femaleObjects[0].activeSelf);
        // The static zoom level is left at "Whole", so going back to Sys3 opens that system at
        // whole-body zoom.
        h.Run("click " + UI + "Sys3", "wait 1");
        Assert.Equal("Whole", Anatomy_SystemMetaData.zoomLevel);
        Assert.True(S.wholeBodyObjects[0].activeSelf && S.femaleObjects[0].activeSelf && P.zoomPanel.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }
}
