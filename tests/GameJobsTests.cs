/*
 * Drives the one running game through Play and checks the jobs that keys and clicks reach outside
 * the round logic: the gaze mouse helper process and its button colours, the screenshot, the F1
 * pause, the vibration driver, the in-game M, R, T and Esc keys, and the splitting of gaze output.
 * Tests that wait on helper programs poll with Until, which runs frames and gathers the game's log
 * until a marker appears; the others step game time with wait commands and then read widget state.
 * Every test begins with Play.Title or MainScene, because the tests share one game instance and
 * its static state and run one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Bitmap = System.Drawing.Bitmap;
using Color = UnityEngine.Color;

namespace Tests
{
    // The gaze mouse, screenshot, shortcut help, vibration and the in-game keys.
    // Quitting (which sends the helper "exit") ends the run, so it is checked from the start only.
    public class GameJobsTests
    {
        /// <summary>
        /// The button colours the tests expect: full white while the gaze mouse runs, grey while it
        /// is off.
        /// </summary>
        static readonly Color On = new Color(1f, 1f, 1f, 1f), Off = new Color(0.3f, 0.3f, 0.3f, 1f);

        // Runs frames until the game has logged `text` (helper programs answer from their own
        // threads, in real time); returns all that was logged meanwhile.
        static string Until(string text)
        {
            string log = "";
            // Gives up after 10 s of wall-clock time; each pass plays 0.05 s of game time and then
            // sleeps 20 ms so the helper's threads get to answer.
            for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(20))
            {
                Play.Do("wait 0.05");
                log += Play.Log();
                // The whole log so far is searched, not just the newest piece, so a marker split
                // across two reads is still found.
                if (log.Contains(text)) return log;
            }
            throw new Xunit.Sdk.XunitException("the game never logged " + text + ":\n" + log);
        }

        // The EyeMoTMouse processes this test process started.
        static int Helpers()
        {
            string me = Process.GetCurrentProcess().Id.ToString();
            // Only /proc entries whose names start with a digit are processes; each one counts
            // when its parent is this process and its command line names the helper.
            return Directory.GetDirectories("/proc").Where(d => char.IsDigit(Path.GetFileName(d)[0])).Count(d =>
            {
                try
                {
                    // A stat line reads "pid (name) state ppid ...": after the ')' the rest splits
                    // on spaces into "", state and ppid, so index 2 is the parent id, as in " S
                    // 4321 ..." giving "4321".
                    return File.ReadAllText(d + "/stat").Split(')')[1].Split(' ')[2] == me
                        && File.ReadAllText(d + "/cmdline").Contains("EyeMoTMouse.exe");
                }
                catch (Exception) { return false; } // ended meanwhile
            });
        }

        static void MainScene()
        {
            Play.Title();
            // Key 1 on the title starts a round; 0.2 s lets the scene load.
            Play.Do("key 1", "wait 0.2");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Gaze_button_and_X_toggle_the_gaze_mouse_which_outlives_the_title_and_G_runs_Control_gazemouse()
        {
            Play.Title();
            Exe_awake bridge = Play.Get<Exe_awake>("Exe_Awake(Clone)");
            Image button = Play.Get<Image>("Canvas/EyeMoT_btn");
            if (EyeCon_Controll.Gazemouse_is_running) Until("No!"); // left on by an earlier test
            Play.Log();
            Assert.Equal(Off, button.color);

            Play.Do("key x");
            // Turning the helper on must log Yes! without any No! before it.
            Assert.DoesNotContain("No!", Until("Yes!"));
            Assert.Equal(On, button.color);
            // The flashing title text is hidden while the gaze mouse runs and starts to show again
            // within 0.7 s after it stops.
            Assert.Equal(0f, Play.Get<Text>("Canvas/Flashing_Text").color.a);
            Play.Do("click Canvas/EyeMoT_btn");
            Until("No!");
            Assert.Equal(Off, button.color);
            Assert.False(EyeCon_Controll.Gazemouse_is_running);
            Play.Do("wait 0.7");
            Assert.True(Play.Get<Text>("Canvas/Flashing_Text").color.a > 0f);

            // On into the game: the same bridge, one helper, the icon shows it on.
            Play.Do("key x");
            Until("Yes!");
            Play.Do("key 1", "wait 0.5");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            // The same bridge object must still exist after the scene change, so the helper is
            // neither stopped nor started again.
            Assert.Same(bridge, Resources.FindObjectsOfTypeAll<Exe_awake>().Single(e => e.name == "Exe_Awake(Clone)"));
            // Exactly one helper child process must be running, so entering the game did not start
            // a second one.
            Assert.Equal(1, Helpers());
            Image icon = Play.Get<Image>("Canvas/EyeCon_btn");
            Assert.Equal(On, icon.color);
            Play.Do("click Canvas/EyeCon_btn");
            Assert.DoesNotContain("Yes!", Until("No!"));
            Assert.Equal(Off, icon.color);

            Play.Do("key g");
            Until("Event!");
        }

        [Fact]
        public void C_writes_a_screenshot_into_YOUR_RECORD_ScreenShot_in_game_and_flashes_the_shutter()
        {
            string folder = Path.Combine(Play.Folder, "YOUR_RECORD", "ScreenShot");
            // The folder is emptied first so that the Single below finds only the shot this test
            // takes.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            MainScene();
            // One second of slack, because the file name only holds whole seconds.
            DateTime before = DateTime.Now.AddSeconds(-1);

            Play.Do("key c", "wait 0.05");

            Assert.True(Play.Get<Image>("Capture/Shutter_Image").enabled);
            Play.Do("wait 0.3");
            Assert.False(Play.Get<Image>("Capture/Shutter_Image").enabled);
            string shot = Directory.GetFiles(folder).Single();
            // The file name is the capture time down to the second, for example 20240101120000.
            DateTime taken = DateTime.ParseExact(Path.GetFileNameWithoutExtension(shot), "yyyyMMddHHmmss", null);
            Assert.InRange(taken, before, DateTime.Now);
            using (Bitmap image = new Bitmap(shot))
            {
                Assert.Equal(1280, image.Width);
                Assert.Equal(720, image.Height);
            }
        }

        [Fact]
        public void F1_pauses_the_game_behind_the_shortcut_help_and_F1_again_resumes_it()
        {
            MainScene();
            Text countDown = Play.Get<Text>("Text_Canvas/Count_Down_txt");
            Canvas help = Play.Get<Canvas>("Shortcut_Canvas");
            // After 2.3 s of the round the countdown reads 3.
            Play.Do("wait 2.3");
            Assert.Equal("3", countDown.text);

            // Three seconds of paused play must leave the countdown where it was, because the time
            // scale is 0.
            Play.Do("key f1", "wait 3");

            Assert.Equal(0f, Time.timeScale);
            Assert.True(help.enabled);
            Assert.Equal("3", countDown.text);

            Play.Do("key f1", "wait 1");

            Assert.Equal(1f, Time.timeScale);
            Assert.False(help.enabled);
            // One second after resuming, the countdown has moved on to 2.
            Assert.Equal("2", countDown.text);
        }

        [Fact]
        public void A_correct_hit_sends_9_to_the_Vibeman_driver_and_logs_its_answer()
        {
            MainScene();
            Play.Do("wait 5");
            // Waits up to 60 further steps of 0.05 s (3 s) until Game_Manager.rand names a raised
            // panel; 0 means that none is drawn yet.
            for (int i = 0; i < 60 && Game_Manager.rand == 0; i++) Play.Do("wait 0.05");
            Play.Log();

            // Points the gaze at the panel whose object name is the drawn number.
            Play.Do("point " + Game_Manager.rand);

            string log = Until("Vibeman: 9");
            Assert.Contains("Vibe" + Environment.NewLine, log);
            Assert.Equal("1", Play.Get<Text>("Text_Canvas/Hit_txt").text);
        }

        [Fact]
        public void In_game_M_toggles_the_cursor_R_restarts_and_T_or_Esc_go_back_to_the_title()
        {
            MainScene();
            bool cursor = Cursor.visible;
            Play.Do("key m", "wait 0.1");
            Assert.Equal(!cursor, Cursor.visible);
            Play.Do("key m", "wait 0.1");
            Assert.Equal(cursor, Cursor.visible);

            Game_Manager round = UnityEngine.Object.FindObjectOfType<Game_Manager>();
            Play.Do("key r", "wait 0.6");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            // Expects the Game_Manager found before R to compare equal to null afterwards, that
            // is, destroyed along with the reloaded scene.
            Assert.True(round == null, "R kept the old round");
            // A restart also puts the round timer back to its full 60 s.
            Assert.Equal(60f, Game_Manager.game_timer);
            Play.Do("key t", "wait 0.6");
            Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
            // Esc pressed in a round that was just started from the title leads back to the title.
            Play.Do("key 1", "wait 0.2", "key esc", "wait 0.6");
            Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Blocks are split at '#' and fields at '@', and only EyeToScreen blocks move the point:
        /// 100.7 and 100.9 give 100 and 620 (fractions dropped, y taken from 720); in the second
        /// row the last EyeToScreen block wins (640 and 720 − 700 = 20); the third row has none, so
        /// both values stay −1.
        /// </summary>
        [Theory]
        [InlineData("EyeMoTMouse@EyeToScreen@100.7@100.9", 100f, 620f)]
        [InlineData("#EyeMoTMouse@EyeToScreen@1@2##EyeMoTMouse@HeadPos@5@6@7#EyeMoTMouse@EyeToScreen@640@700#", 640f, 20f)]
        [InlineData("EyeMoTMouse@EyePos@1@1@1@1@1@1@1@1#EyeMoTMouse@HeadRot@1@2@3#EyeMoTMouse@Blink@3@4", -1f, -1f)]
        public void Gaze_output_blocks_split_by_hash_and_at_set_the_gaze_point_with_y_flipped(string line, float x, float y)
        {
            Play.Title();
            // Sets both values to −1 first, so a line that sets nothing leaves them visible as −1.
            Exe_awake.Eyes_X = Exe_awake.Eyes_Y = -1f;

            Play.Get<Exe_awake>("Exe_Awake(Clone)").TobiiDataSepManage(line);

            Assert.Equal(x, Exe_awake.Eyes_X);
            Assert.Equal(y, Exe_awake.Eyes_Y);
        }

        [Fact]
        public void Without_the_Vibeman_driver_the_first_message_logs_once_and_the_rest_are_dropped()
        {
            Play.Title();
            // The driver process and the unavailable flag are private statics, so reflection is
            // the only way to clear and restore them.
            FieldInfo driver = typeof(VibemanState).GetField("driver", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo unavailable = typeof(VibemanState).GetField("unavailable", BindingFlags.NonPublic | BindingFlags.Static);
            object running = driver.GetValue(null);
            string data = Host.DataPath;
            try
            {
                driver.SetValue(null, null);
                // Points the data folder at one that does not exist, so starting the driver fails.
                Host.DataPath = Path.Combine(Path.GetTempPath(), "no-vibeman", "Game_Data");
                Play.Log();

                VibemanState.Write_Messeage("9");
                VibemanState.Write_Messeage("9");

                string[] lines = Play.Log().Split('\n');
                Assert.Single(lines, l => l.StartsWith("Vibeman: no driver"));
                // Neither message reaches a driver, so neither is echoed back.
                Assert.DoesNotContain(lines, l => l.StartsWith("Vibeman: 9"));
            }
            finally
            {
                Host.DataPath = data;
                driver.SetValue(null, running);
                // Clears the unavailable flag so that later tests try to start the driver again.
                unavailable.SetValue(null, false);
            }
        }
    }
}
