using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

/// <summary>
/// Talks to the vibration device's driver program (Vibeman/Vibeman.exe beside the data folder):
/// started on the first message, one line per message on its standard input. Without the driver
/// it logs once and every later message is dropped.
/// </summary>
public static class VibemanState
{
    private static Process driver;
    private static bool unavailable;

    //振動デバイスへメッセージを送る
    public static void Write_Messeage(string message)
    {
        if (unavailable) return;
        try
        {
            if (driver == null) driver = StartDriver();
            driver.StandardInput.WriteLine(message);
            driver.StandardInput.Flush();
        }
        catch (Exception e)
        {
            unavailable = true;
            UnityEngine.Debug.Log("Vibeman: no driver, vibration is off (" + e.Message + ")");
        }
    }

    private static Process StartDriver()
    {
        Process process = new Process();
        process.StartInfo.FileName = Path.GetFullPath(Application.dataPath + "/../Vibeman/Vibeman.exe");
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.RedirectStandardInput = true;
        // The driver's replies go to the game's log, from the reader thread.
        process.StartInfo.RedirectStandardOutput = true;
        process.OutputDataReceived += (sender, args) =>
        {
            if (!string.IsNullOrEmpty(args.Data)) UnityEngine.Debug.Log(args.Data);
        };
        process.Start();
        process.BeginOutputReadLine();
        return process;
    }
}
