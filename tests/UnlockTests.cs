/*
 * Drives the paid unlock through scripted clicks, key entry and chart tracking, then reads the
 * host's log, PlayerPrefs and which windows are active. Each test starts a fresh host at the main
 * menu. Purchase and restore attempts fail and log "not successful" until AppStore.MarkOwned marks
 * the product as owned. The static DorviviaAppServices.IsExempt flag is set per theory row and
 * reset afterwards.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class UnlockTests
{
    /// <summary>
    /// The log patterns are built from the handler's own product id, so they follow it if it
    /// changes.
    /// </summary>
    const string Id = IAPHandler.fullModeProductID;
    /// <summary>
    /// Badge is a whole command, while Menu and Keys are path prefixes; Keys ends with a slash so
    /// that child names can be appended.
    /// </summary>
    const string Badge = "click UI Root/MainMenu/MainPanel/BuyBadge", Menu = "UI Root/Purchase/PurchaseMenu", Keys = "UI Root/AuthWindow/KeyEntry/";
    /// <summary>
    /// Opens digital mode from the main menu and starts it, which is where the digital lock prompt
    /// appears.
    /// </summary>
    static readonly string[] Digital = { "click UI Root/MainMenu/MainPanel/Digital", "wait 1", "click UI Root/MainMenu/VRPanel/Start", "wait 1" };

    /// <summary>
    /// Returns null for a missing path, so it can check that a window has been destroyed.
    /// </summary>
    static GameObject Go(string path) { var t = Host.Find(path); return t == null ? null : t.gameObject; }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key is absent, so a new world reads as unauthorized.
    /// </summary>
    static int Authorized => PlayerPrefs.GetInt("isAuthorizedDevice");

    // Behind the lock every screen refuses and stays up; a test's own owned purchase opens everything.
    [Fact]
    public void UnlockScreensStayUpWhileLockedAndAnOwnedPurchaseOpensEverything()
    {
        var h = TestHost.AtMenu();
        var prompt = Go("UI Root/VRHUD/IAPPrompt");
        var vrWindow = Go("UI Root/VRHUD/IAPWindow");
        var log = h.Run(Digital);
        // Each click returns log text, and the log is kept across screens so that every failed
        // attempt can be counted at the end.
        log += h.Run("click UI Root/VRHUD/IAPWindow/Buy", "click UI Root/VRHUD/IAPWindow/Restore", "frames 1");
        Assert.True(prompt.activeSelf && vrWindow.activeSelf);
        h.Run("click UI Root/VRHUD/IAPWindow/Menu", "wait 1", Badge, "frames 1");
        log += h.Run("click " + Menu + "/Buy", "click " + Menu + "/Restore", "frames 1");
        Assert.True(Go(Menu).activeSelf);
        h.Run("click " + Menu + "/Cancel", "frames 1");
        Assert.False(Go(Menu).activeSelf);

        var auth = Go("UI Root/AuthWindow");
        var check = auth.GetComponent<AuthCheck>();
        // The code is submitted once the placemat is tracked; the input block and the "Checking"
        // label show until the answer arrives three frames later.
        h.Run(Badge, "frames 1", "track Placemat found", "type " + Keys + "Code AB12-34", "click " + Keys + "Submit", "frames 1");
        Assert.Equal("Checking", check.codeEntry.label.text);
        Assert.True(check.inputBlock.activeSelf);
        h.Run("frames 3");
        Assert.Equal("Invalid", check.codeEntry.label.text);
        Assert.False(check.inputBlock.activeSelf);
        log += h.Run("click " + Keys + "Buy", "click " + Keys + "Restore", "frames 1");
        // Buy and Restore were each clicked on three screens (VR window, purchase menu, key
        // entry), so 3 × 2 = 6 failures.
        Assert.Equal(6, Regex.Matches(log, Id + ": not successful").Count);
        // While locked, LabelsOn must leave the label holder hidden.
        SystemMetaData.i.LabelsOn();
        Assert.False(SystemMetaData.i.labelHolder.activeSelf);
        Assert.True(auth.activeSelf && Go(Menu).activeSelf && Go("UI Root/MainMenu/MainPanel/BuyBadge").activeSelf);
        Assert.False(IAPHandler.isFullModeUnlocked || Authorized == 1);

        AppStore.MarkOwned(Id);
        // Once the product is owned, a single Buy from key entry authorizes the device and
        // destroys the auth window; the old reference then compares equal to null through Unity's
        // overloaded equality.
        h.Run("click " + Keys + "Buy", "frames 2");
        Assert.Equal(1, Authorized);
        Assert.True(auth == null);
        Assert.False(Go(Menu).activeSelf || Go("UI Root/MainMenu/MainPanel/BuyBadge").activeSelf);
        SystemMetaData.i.LabelsOn();
        Assert.True(SystemMetaData.i.labelHolder.activeSelf);
        h.Run(Digital);
        Assert.False(prompt.activeSelf || vrWindow.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    // Each handler hears one answer; a restore reaches only restore handlers: the menu's closes it without
    // authorizing the device, AuthCheck's authorizes it.
    [Fact]
    public void HandlersHearOneAnswerAndRestoreHandlersOnlyRestores()
    {
        var h = TestHost.AtMenu();
        // These clicks run before MarkOwned, so their handlers have already had their answers. The
        // direct purchase and restore that follow are expected to leave both windows up and the
        // device unauthorized.
        h.Run(Badge, "frames 1", "click " + Menu + "/Restore", "track Placemat found", "click " + Keys + "Buy");
        AppStore.MarkOwned(Id);
        IAPHandler.MakePurchase(Id);
        IAPHandler.RestorePurchase(Id);
        h.Run("frames 2");
        var auth = Go("UI Root/AuthWindow");
        Assert.True(auth.activeSelf && Go(Menu).activeSelf);
        Assert.Equal(0, Authorized);

        // A restore from the purchase menu destroys the menu but keeps the device unauthorized.
        h.Run("click " + Keys + "Close", "click " + Menu + "/Restore", "frames 1");
        Assert.True(Go(Menu) == null);
        Assert.Equal(0, Authorized);
        // Losing and finding the placemat brings the key entry back; a restore from there
        // authorizes the device and removes the auth window.
        h.Run("track Placemat lost", "track Placemat found", "click " + Keys + "Restore", "frames 1");
        Assert.True(auth == null);
        Assert.Equal(1, Authorized);
    }

    // VRIAPPrompt lets go of digital mode for an authorized device, a purchase, or a scanned chart on an exempt device.
    [Theory]
    [InlineData(true, false, false, false, true)]
    [InlineData(false, true, false, false, true)]
    [InlineData(false, false, true, true, true)]
    [InlineData(false, false, true, false, false)]
    [InlineData(false, false, false, true, false)]
    public void DigitalPromptUnlockPaths(bool device, bool purchase, bool scanned, bool exempt, bool unlocked)
    {
        var h = TestHost.AtMenu();
        h.Run(Digital);
        var prompt = Go("UI Root/VRHUD/IAPPrompt");
        Assert.True(prompt.activeSelf);
        if (device) PlayerPrefs.SetInt("isAuthorizedDevice", 1);
        if (purchase) { AppStore.MarkOwned(Id); IAPHandler.MakePurchase(Id); }
        if (scanned) PlayerPrefs.SetInt("hasScannedChart", 1);
        // The flag is static, so it outlives the host and is cleared at the end of the row.
        DorviviaAppServices.IsExempt = exempt;
        h.Run("frames 1");
        Assert.Equal(!unlocked, prompt.activeSelf);
        Assert.Equal(!unlocked, Go("UI Root/VRHUD/IAPWindow").activeSelf);
        DorviviaAppServices.IsExempt = false;
    }
}
