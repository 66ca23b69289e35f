using System;
using System.IO;
using UnityEngine;

// Starts the host as a device would, each time in a fresh world with its own persistentDataPath.
public static class TestHost
{
    public static string Dir;

    public static Host Start(string platform = null, string wwwRoot = null, bool keepData = false)
    {
        if (!keepData || Dir == null)
        {
            Dir = Path.Combine(Path.GetTempPath(), "anatomy-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", Dir);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
        Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", wwwRoot);
        Environment.SetEnvironmentVariable("UNITY_CONTINUOUS_AUTOFOCUS", null);
        var host = new Host();
        host.Start();
        return host;
    }

    // Started and past the preloader: ExploreMode's main menu shows.
    public static Host AtMenu(string platform = null, string wwwRoot = null, bool keepData = false)
    {
        var host = Start(platform, wwwRoot, keepData);
        host.Run("frames 180");
        return host;
    }
}
