// Stand-in for Unity's engine core (Application, Time, Screen, Debug, PlayerPrefs, Cursor, SystemInfo): state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        private static int s_TargetFrameRate = -1;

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
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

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
        private static float s_TimeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; }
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

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_TimeScale = 1f;
            deltaTime = 1f / 60f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        static Time()
        {
            Reset();
        }
    }

    public static class Screen
    {
        public static int width
        {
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

        public static void LogWarning(object message)
        {
            Write("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Write("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            StringBuilder text = new StringBuilder("Error: " + exception.GetType().Name + ": " + exception.Message);
            foreach (string line in (exception.StackTrace ?? "").Split('\n'))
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
                try
                {
                    TextWriter log = Host.Log;
                    log.WriteLine(line);
                    log.Flush();
                }
                catch (IOException)
                {
                    // A closed output (e.g. the reader of a pipe went away) does not stop the game.
                }
            }
        }
    }

    // A key=value file under persistentDataPath.
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        values[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
                    }
                }
            }
            return values;
        }

        private static void Set(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value.Replace("\n", "\\n"));
            }
            File.WriteAllLines(FilePath, lines.ToArray());
        }

        private static string Get(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : null;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(Get(key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void DeleteAll()
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public static class Cursor
    {
        private static bool s_Visible = true;

        public static bool visible
        {
            get { return s_Visible; }
            set { s_Visible = value; }
        }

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
                try
                {
                    foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
                    {
                        if (line.StartsWith("model name"))
                        {
                            return line.Substring(line.IndexOf(':') + 1).Trim();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? Environment.ProcessorCount + " core processor";
            }
        }

        public static string graphicsDeviceName
        {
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
                try
                {
                    foreach (string line in File.ReadAllLines("/proc/meminfo"))
                    {
                        if (line.StartsWith("MemTotal:"))
                        {
                            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            return (int)(long.Parse(parts[1]) / 1024);
                        }
                    }
                }
                catch (Exception)
                {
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
        Direct3D11 = 2,
        Null = 4,
        OpenGLCore = 17,
        Vulkan = 21
    }
}
