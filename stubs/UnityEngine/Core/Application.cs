// Stand-in for Unity's engine core (Application, Time, Screen, Debug, PlayerPrefs, Cursor, SystemInfo): state only.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath
        {
            get { return Host.DataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Host.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Only kept: the frames run at 60 per second.
        public static int targetFrameRate { get; set; }

        // OnApplicationQuit goes to every behaviour at the end of the frame, then the run ends.
        public static void Quit()
        {
            Engine.RequestQuit();
        }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;

        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at Unity's default of 0.02 with no setter, where Unity lets scripts change it.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return (float)s_Time; }
        }

        // Game time without scaling: the frames are paced to real time.
        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width
        {
            // The screen size is fixed at 1280x720 in this stub, where Unity reports the real
            // window size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    // Each message is one write of the log (Host.Log), from any thread.
    public static class Debug
    {
        private static readonly object s_Gate = new object();

        public static void Log(object message)
        {
            Write(Text(message));
        }

        public static void LogError(object message)
        {
            // Errors go to the same log marked only by an "Error: " prefix, where Unity logs them
            // with an error log type.
            Write("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            StringBuilder text = new StringBuilder("Error: " + exception.GetType().Name + ": " + exception.Message);
            foreach (string line in exception.StackTrace.Split('\n'))
            {
                // The engine's reflection calls are not the script's trace.
                if (line.Contains("System.Reflection.") || line.Contains("(wrapper managed-to-native)"))
                {
                    break;
                }
                if (line.Trim().Length > 0)
                {
                    text.Append('\n').Append(line.TrimEnd());
                }
            }
            Write(text.ToString());
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Write(string line)
        {
            lock (s_Gate)
            {
                TextWriter log = Host.Log;
                log.WriteLine(line);
                log.Flush();
            }
        }
    }

    // A file under persistentDataPath; the scripts only delete it.
    public static class PlayerPrefs
    {
        public static void DeleteAll()
        {
            File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        }
    }

    public enum CursorMode
    {
        ForceSoftware = 1
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        // No cursor is drawn.
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    // Read from the machine; there is no graphics device.
    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); }
        }

        public static string processorType
        {
            get
            {
                foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
                {
                    if (line.StartsWith("model name"))
                    {
                        return line.Substring(line.IndexOf(':') + 1).Trim();
                    }
                }
                return Environment.ProcessorCount + " core processor";
            }
        }

        public static string graphicsDeviceName
        {
            // Fixed to "none" in this stub, where Unity names the graphics card in use.
            get { return "none"; }
        }

        public static Rendering.GraphicsDeviceType graphicsDeviceType
        {
            get { return Rendering.GraphicsDeviceType.Null; }
        }

        // In MB.
        public static int systemMemorySize
        {
            get
            {
                foreach (string line in File.ReadAllLines("/proc/meminfo"))
                {
                    if (line.StartsWith("MemTotal:"))
                    {
                        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        return (int)(long.Parse(parts[1]) / 1024);
                    }
                }
                return 0;
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4
    }
}
