using System;

public static class Program
{
    public static void Main()
    {
        var host = new Host();
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { host.Exec(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        // Input ends where the app quits: Unity saves the preferences then.
        UnityEngine.PlayerPrefs.Save();
    }
}
