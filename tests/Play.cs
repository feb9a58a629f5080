// Starts the game once for the tests as a player would: a copy of Game.exe's output folder, run
// from there, with every test beginning behind the licence prompt.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Play
    {
        /// <summary>
        /// Set on the first call to Title; it is the temporary copy of the game that every test
        /// runs in.
        /// </summary>
        public static string Folder;
        static StringBuilder log = new StringBuilder();
        /// <summary>
        /// The copy and the host setup happen once per test run; later calls to Title only reset
        /// state.
        /// </summary>
        static bool booted;

        public static string Licence
        {
            get { return Path.Combine(Folder, "Game_Data", "StreamingAssets", "LicenceAccept.txt"); }
        }

        // Starts the game if needed, with fresh saves and settings, answers the licence prompt
        // with Y and brings the title scene up.
        public static void Title()
        {
            if (!booted)
            {
                booted = true;
                // For a base folder such as /r/tests/bin/Debug/net48/, configuration comes out as
                // Debug and repo as /r, so /r/player/bin/Debug/net48 is copied.
                string tests = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
                string configuration = Path.GetFileName(Path.GetDirectoryName(tests));
                string repo = Path.GetFullPath(Path.Combine(tests, "../../../.."));
                Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
                Copy(Path.Combine(repo, "player", "bin", configuration, "net48"), Folder);
                // Makes relative paths such as YOUR_RECORD resolve inside the copy.
                Environment.CurrentDirectory = Folder;
                Host.DataPath = Path.Combine(Folder, "Game_Data");
                Host.PersistentDataPath = Path.Combine(Folder, "saves");
                // The game's log collects into the shared builder that Log reads and clears.
                Host.Log = TextWriter.Synchronized(new StringWriter(log));
                Program.Register();
            }
            if (Directory.Exists(Host.PersistentDataPath))
            {
                Directory.Delete(Host.PersistentDataPath, true);
            }
            // Deleting the settings and the licence answer makes each test start from the defaults
            // and behind the licence prompt.
            File.Delete(Path.Combine(Folder, "YOUR_RESOURCES", "Settings", "GeneralSetting.xml"));
            File.Delete(Licence);
            // Undoes a pause, such as F1, that an earlier test left behind.
            Time.timeScale = 1;
            // The first call boots the host; later calls reload the title scene and run one frame
            // so it comes up.
            if (SceneManager.GetActiveScene().IsValid())
            {
                SceneManager.LoadScene("TitleScene");
                Host.Frame();
            }
            else
            {
                Host.Boot();
            }
            Do("click Licence_Canvas/Y_Btn", "wait 0.1");
        }

        public static void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Host.Command(command);
            }
        }

        // What the game logged since the last call.
        public static string Log()
        {
            lock (log)
            {
                string text = log.ToString();
                log.Clear();
                return text;
            }
        }

        public static T Get<T>(string path) where T : Component
        {
            // GameObject.Find only sees active objects, so a missing or inactive path fails with
            // its name.
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, path + " is not active");
            return go.GetComponent<T>();
        }

        static void Copy(string from, string to)
        {
            // Copies files and then subfolders recursively; the target is a new GUID-named folder,
            // so nothing is overwritten.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }
    }
}
