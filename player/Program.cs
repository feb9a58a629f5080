// The start: the host's part. It registers the three scenes in build order and runs the frames,
// reading the typed commands that stand in for the keyboard, mouse and EventSystem.
using System;
using UnityEngine;

public static class Program
{
    public static void Register()
    {
        Host.AddScene("TitleScene", TitleScene.Build);
        Host.AddScene("MainScene", MainScene.Build);
        Host.AddScene("ResultScene", ResultScene.Build);
    }

    static void Main()
    {
        Register();
        Host.Run(Console.In);
        // With the command input still open, Mono's shutdown after Main now and then never
        // finishes; the quit game ends here.
        Environment.Exit(0);
    }
}
