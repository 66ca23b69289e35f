// "ExploreMode" unlock screens: the key window (AuthCheck), the purchase menu, the digital-mode purchase prompt and the badge.
using UnityEngine;

namespace Scenes
{
    public static partial class Explore
    {
        internal static GameObject AuthWindow, PurchaseWindow, VRPrompt, VRPurchaseWindow, BuyBadge;

        static GameObject Modal(string name, Transform p, float z, string titleKey)
        {
            var w = Make.Obj(name, p, 0, 0, z, false);
            Make.Box(Make.Obj("Blocker", w.transform, 0, 0, 1), 4000, 4000);
            Make.Sprite("Background", w.transform);
            Text("Title", w.transform, titleKey, 0, 150);
            return w;
        }

        static void Send(string name, Transform p, float x, float y, string key, GameObject target, string method)
        {
            Make.Message(Btn(name, p, x, y, null, null, key).gameObject, target, method);
        }

        static partial void BuildUnlock()
        {
            // The key window, opened by the placemat target on a device that is not authorized; in front of every other window.
            var auth = AuthWindow = Modal("AuthWindow", UiRoot, -90, "unlock_key");
            var check = auth.AddComponent<AuthCheck>();
            var entry = check.keyEntry = Make.Obj("KeyEntry", auth.transform);
            var code = Make.Obj("Code", entry.transform, 0, 70);
            Make.Box(code, 300, 40);
            Make.Sprite("Field", code.transform);
            check.codeEntry = code.AddComponent<UIInput>();
            check.codeEntry.label = Make.Label("Label", code.transform, "");
            Btn("Submit", entry.transform, 0, 0, check, "OnCodeSubmit", "unlock_submit");
            Btn("Buy", entry.transform, -180, -70, check, "PurchaseKey", "unlock_buy");
            Btn("Restore", entry.transform, 0, -70, check, "RestoreKey", "unlock_restore");
            var help = check.keyHelp = Make.Obj("KeyHelp", auth.transform, 0, 0, 0, false);
            Text("Text", help.transform, "unlock_key_help", 0, 40);
            Make.HideShow(Btn("Help", entry.transform, 180, -70, null, null, "unlock_help"), new[] { entry }, help);
            Make.HideShow(Btn("Back", help.transform, 0, -70, null, null, "btn_back"), new[] { help }, entry);
            Make.HideShow(Btn("Close", entry.transform, 0, -140, null, null, "unlock_cancel"), new[] { auth }, new GameObject[0]);
            check.inputBlock = Make.Obj("InputBlock", auth.transform, 0, 0, -5, false);
            Make.Box(check.inputBlock, 4000, 4000);
            PlacematTracker.authCheck = auth;

            // The purchase menu, opened by the badge on the main menu; its buttons reach its private handlers by name.
            var pgo = Make.Obj("Purchase", UiRoot);
            var pm = pgo.AddComponent<PurchaseMenu>();
            var menu = PurchaseWindow = pm.mMenu = Modal("PurchaseMenu", pgo.transform, -80, "unlock_title");
            Send("Buy", menu.transform, -180, -40, "unlock_buy", pgo, "ButtonBuy");
            Send("Restore", menu.transform, 0, -40, "unlock_restore", pgo, "ButtonRestore");
            Send("Cancel", menu.transform, 180, -40, "unlock_cancel", pgo, "ButtonCancel");

            var badge = BuyBadge = Btn("BuyBadge", MenuPanel.transform, 0, -240, null, null, "unlock_badge", 360).gameObject;
            Make.HideShow(badge.GetComponent<UIButton>(), new GameObject[0], menu);
            badge.AddComponent<TurnOffWhenDigitalPurchase>();

            // Digital mode: the prompt keeps its purchase window up while locked; it stays behind the main menu as the HUD does.
            var prompt = VRPrompt = Text("IAPPrompt", VRHud.transform, "unlock_digital", 0, 300).gameObject;
            var vw = VRPurchaseWindow = Modal("IAPWindow", VRHud.transform, -20, "unlock_digital");
            prompt.AddComponent<VRIAPPrompt>().iapWindow = vw;
            Send("Buy", vw.transform, -180, -40, "unlock_buy", pgo, "ButtonBuy");
            Send("Restore", vw.transform, 0, -40, "unlock_restore", pgo, "ButtonRestore");
            Btn("Menu", vw.transform, 180, -40, Main, "BackToMenu", "menu_home");
        }
    }
}
