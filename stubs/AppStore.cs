// Stand-in for the app store's in-app purchase service: it owns nothing, so every purchase or restore answers "not successful".
using System.Collections.Generic;

public static class AppStore
{
    static readonly HashSet<string> owned = new HashSet<string>();

    // Only a test's own call may mark a product as owned by this store's account.
    public static void MarkOwned(string productID) { owned.Add(productID); }

    public static void Reset() { owned.Clear(); }

    public static bool Purchase(string productID) { return owned.Contains(productID); }

    public static bool Restore(string productID) { return owned.Contains(productID); }
}
