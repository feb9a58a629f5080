// Stand-in for Unity's engine core (the host, not Unity's API): the start registers scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        private static string s_DataPath;

        // Default: <exe folder>/<exe name>_Data.
        public static string DataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string exe = Assembly.GetEntryAssembly().Location;
                    s_DataPath = Path.Combine(Path.GetDirectoryName(exe), Path.GetFileNameWithoutExtension(exe) + "_Data");
                }
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        // Default: $GAME_SAVE_DIR, else <ApplicationData>/Game.
        public static string PersistentDataPath { get; set; } = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Game");

        // Where Debug.Log and the commands write, one line (or one message) at a time.
        public static TextWriter Log { get; set; } = Console.Out;

        // Build order = call order. Objects made while `build` runs belong to the scene being
        // loaded; their components wake after the whole build.
        public static void AddScene(string name, Action build)
        {
            Engine.Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // An asset: in no scene, never woken or updated, not found by Find; survives scene loads.
        public static GameObject MakePrefab(GameObject go)
        {
            return Engine.MakePrefab(go);
        }

        // Loads scene 0 without running frames.
        public static void Boot()
        {
            Engine.LoadNow(0);
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        // One typed command, at once; `wait S` runs S * 60 frames.
        public static void Command(string line)
        {
            int frames = Commands.Execute(line);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Loads scene 0 and runs frames at 60 per second until Application.Quit. A background
        // thread reads the commands; they run at the start of a frame, `wait S` holds them for
        // S seconds of frames, and the end of input quits.
        public static void Run(TextReader commands)
        {
            Queue<string> queue = new Queue<string>();
            bool ended = false;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = commands.ReadLine()) != null)
                {
                    lock (queue)
                    {
                        queue.Enqueue(line);
                    }
                }
                lock (queue)
                {
                    ended = true;
                }
            });
            // Piped commands are read while scene 0 loads, so they are there for the first frame.
            reader.IsBackground = true;
            reader.Start();
            Boot();

            Stopwatch clock = Stopwatch.StartNew();
            long frame = 0;
            int waiting = 0;
            while (!Engine.Quitting)
            {
                while (waiting <= 0 && !Engine.Quitting)
                {
                    string line = null;
                    bool end;
                    lock (queue)
                    {
                        if (queue.Count > 0)
                        {
                            line = queue.Dequeue();
                        }
                        end = line == null && ended;
                    }
                    if (end)
                    {
                        Application.Quit();
                    }
                    if (line == null)
                    {
                        break;
                    }
                    waiting = Commands.Execute(line);
                }
                if (Engine.Quitting)
                {
                    break;
                }
                Frame();
                if (waiting > 0)
                {
                    waiting--;
                }
                frame++;
                long ahead = frame * 1000 / 60 - clock.ElapsedMilliseconds;
                if (ahead > 0)
                {
                    Thread.Sleep((int)ahead);
                }
            }
        }
    }
}
