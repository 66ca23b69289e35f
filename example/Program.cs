using System;

public static class Program
{
    public static void Main()
    {
        var host = new Host();
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null) host.Exec(line);
    }
}
