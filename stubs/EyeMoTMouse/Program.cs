// Stand-in for EyeMoTMouse, the eye-tracker's gaze mouse: says StartUp, then answers mouse_on with 0 and mouse_off with 1.
using System;

static class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("StartUp");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            switch (line.Trim())
            {
                case "mouse_on": Console.WriteLine("0"); break;
                case "mouse_off": Console.WriteLine("1"); break;
                case "exit": return;
            }
        }
    }
}
