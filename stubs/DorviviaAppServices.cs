// Stand-in for the maker's online services: the exemption flag (off) and the URL of the code-redeem licence server, which always refuses.
using System.Net;

public static class DorviviaAppServices
{
    // Only a test's own call may set it; the host's Reset clears it.
    public static bool IsExempt { get; set; }

    public static void Reset() { IsExempt = false; }

    // The endpoint ends in "/": a folder path, which no UNITY_WWW_ROOT content can answer.
    public static string GetRedeemURL(string codeSet, string code) =>
        "https://services.dorvivia.com/redeem/?set=" + WebUtility.UrlEncode(codeSet) + "&code=" + WebUtility.UrlEncode(code);
}
