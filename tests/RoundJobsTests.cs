// The rounds (modes 0, 1 and 2, the gaze record, the result) played through the
// scenes as the start builds them, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Image = UnityEngine.UI.Image;

namespace Tests
{
    public class RoundJobsTests
    {
        [Fact]
        public void A_round_of_mode_0_counts_down_scores_a_dwelled_hit_and_leaves_its_gaze_record()
        {
            Play.Title();
            string record = Path.Combine(Play.Folder, "YOUR_RECORD", "Guest");
            Directory.CreateDirectory(record);
            string[] before = Directory.GetFiles(record);
            Play.Do("click Canvas/Option_btn", "slide Option_Canvas/Player_Panel/Stay_Slider 2",
                "slide Option_Canvas/Player_Panel/Dwell_Slider 0.5", "slide Option_Canvas/Player_Panel/HitTolerance_Slider 2",
                "click Option_Canvas/Back_Btn", "key 1", "wait 2.5");
            Text countDown = Play.Get<Text>("Text_Canvas/Count_Down_txt");
            Assert.Equal("3", countDown.text);
            // The screenshot a second in, for the heat map to lie on.
            string shot = Directory.GetFiles(record, "*.png").Except(before).Single();
            Play.Do("wait 2");
            Assert.Equal("1", countDown.text);
            Play.Do("wait 1");
            Assert.Equal("START!", countDown.text);

            // A panel rises; dwelling on it fills its gauge (0.5 s), the hammer swings and scores.
            GameObject panel = null;
            Assert.True(Until(() => (panel = Raised().FirstOrDefault()) != null, 5));
            Play.Do("point " + panel.name, "wait 0.25");
            Assert.InRange(panel.transform.Find("Frame_Canvas/Gage").GetComponent<Image>().fillAmount, 0.3f, 0.7f);
            Play.Do("wait 0.6");
            Assert.Equal("1", Play.Get<Text>("Text_Canvas/Hit_txt").text);
            Vector3 gaze = UnityEngine.Input.mousePosition;
            Play.Do("mouse 5 5");

            // 60 s after the start: finish, the heat map and path are shown and the time holds.
            Assert.True(Until(() => Play.Get<Text>("Text_Canvas/Finish_txt").text == "FINISH!", 60));
            Assert.True(Later(() => GameObject.Find("GazeView/HeatMap_Canvas") != null));
            Assert.Equal(1280, Play.Get<Image>("GazeView/HeatMap_Canvas").sprite.texture.width);
            Assert.NotNull(Play.Get<Image>("GazeView/Line_Canvas").sprite);
            Assert.NotNull(GameObject.Find("GazeView/UI_Canvas"));
            Play.Do("wait 3");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

            // The record: the settings this player saved, the real score, the samples and images.
            string csv = Directory.GetFiles(record, "*.csv").Except(before).Single();
            string stem = csv.Substring(0, csv.Length - 4);
            string[] lines = File.ReadAllLines(csv);
            Assert.EndsWith(",1", lines[1]);
            Assert.Equal("0,2,0.5,2,60s", lines[3]);
            Assert.Contains(lines.Skip(7), l => l.EndsWith("," + gaze.x + "," + gaze.y));
            Assert.Equal(int.Parse(lines[5].Split(',')[2]), lines.Length - 7);
            foreach (string image in new[] { "_HM", "_Line", "_Point", "_SS_HM" })
            {
                Assert.True(File.Exists(stem + image + ".png"), image);
            }
            // The heat map laid over the screenshot where the gaze stayed.
            Assert.Equal(stem + ".png", shot);
            using (Bitmap overlay = new Bitmap(stem + "_SS_HM.png"))
            using (Bitmap blank = new Bitmap(shot))
            {
                int x = (int)gaze.x, y = 719 - (int)gaze.y;
                Assert.NotEqual(blank.GetPixel(x, y), overlay.GetPixel(x, y));
            }

            // The right arrow: the time runs again, the screen fades and the result rolls, then shows 1.
            Play.Do("key right", "wait 3.5");
            Assert.Equal("ResultScene", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("!", Play.Get<Text>("Canvas/Hit_txt/Hit_Count_txt").text);
            Play.Do("wait 2");
            Assert.Equal("1!", Play.Get<Text>("Canvas/Hit_txt/Hit_Count_txt").text);
        }

        [Fact]
        public void Mode_1_shows_the_targets_walks_through_every_picture_and_a_wrong_hit_costs_a_point_and_shakes()
        {
            Play.Title();
            Play.Do("key 2", "wait 0.1");
            string[] correct = { "correct_01", "correct_02", "correct_03", "correct_04" };
            Assert.Equal(correct, Enumerable.Range(0, 4).Select(i => Picture(GameObject.Find("Canvas/Target_Image/Mask_" + i + "/Target_" + i))).OrderBy(n => n));
            HashSet<string> seen = new HashSet<string>();
            Func<bool> look = () =>
            {
                foreach (GameObject p in Raised())
                {
                    seen.Add(Picture(p.transform.Find("Image_Canvas/Mask/Image").gameObject));
                }
                return false;
            };
            Text hits = Play.Get<Text>("Text_Canvas/Hit_txt");
            Transform camera = GameObject.Find("Main Camera").transform;

            // A correct picture scores, a wrong one costs the point back, flashes the damage and shakes.
            Assert.True(Hit("Enemy", look, () => hits.text == "1"));
            Assert.True(Hit("Bad_Enemy", look, () => hits.text == "0"));
            Play.Do("wait 0.1");
            Assert.InRange(Play.Get<Image>("Canvas/Damage_Image").color.a, 0.5f, 0.9f);
            Assert.NotEqual(new Vector3(0f, 0f, -10f), camera.position);
            Play.Do("mouse 5 5", "wait 1");
            Assert.Equal(new Vector3(0f, 0f, -10f), camera.position);
            Play.Do("wait 0.2");
            Assert.Equal(0f, Play.Get<Image>("Canvas/Damage_Image").color.a);

            // Over the round every correct and every wrong picture comes up.
            Until(() => look() || seen.Count == 6, 60);
            Assert.Equal(correct.Concat(new[] { "other_01", "other_02" }), seen.OrderBy(n => n));

            // A folder of one correct picture (by the folder dialog) shows it on every target.
            string one = Path.Combine(Play.Folder, "One");
            Directory.CreateDirectory(one);
            File.Copy(Path.Combine(Play.Folder, "YOUR_RESOURCES", "Same", "Correct", "Sample", "correct_01.png"), Path.Combine(one, "only.png"));
            UnityEngine.Object.FindObjectOfType<Image_Create>().Folder_path_Change_Same_correct(one);
            Play.Do("key r", "wait 0.6");
            Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("only", Picture(GameObject.Find("Canvas/Target_Image/Mask_" + i + "/Target_" + i))));
        }

        // A hit on a panel held out, with 20 s or less left, draws the next wave at once.
        [Fact]
        public void A_hit_late_in_the_round_draws_the_next_wave_at_once()
        {
            // Records go to another player's folder than the other rounds' (named by the second).
            Play.Title();
            Play.Do("click Canvas/Option_btn", "select Option_Canvas/Player_Panel/Player_Dropdown 1", "slide Option_Canvas/Player_Panel/Stay_Slider 2",
                "slide Option_Canvas/Player_Panel/Dwell_Slider 0.5", "click Option_Canvas/Back_Btn", "key 1", "wait 5.1");
            typeof(Game_Manager).GetField("sub_time", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Play.Get<Game_Manager>("Game_Manager"), 45f);
            GameObject panel = null;
            Assert.True(Until(() => (panel = Raised().FirstOrDefault()) != null, 5));
            // Only the hit may draw: no wave is due from panels going back.
            Game_Manager.Back_count = -100;
            Game_Manager.rand = 0;
            Assert.True(Hit(panel, () => panel.layer == 10));
            Assert.NotEqual(0, Game_Manager.rand);
        }

        // Space brings up the record and heat map on any frame, also one that runs no physics step
        // (every sixth: 1/60 s frames, 0.02 s steps). Records go to another player's folder, as above.
        [Fact]
        public void Space_brings_up_the_gaze_record_on_a_frame_without_a_physics_step()
        {
            Play.Title();
            Play.Do("click Canvas/Option_btn", "select Option_Canvas/Player_Panel/Player_Dropdown 1", "click Option_Canvas/Back_Btn", "key 1", "wait 1.5");
            GazeView view = Play.Get<GazeView>("GazeView");
            FieldInfo count = typeof(GazeView).GetField("count", BindingFlags.NonPublic | BindingFlags.Instance);
            int samples;
            do
            {
                samples = (int)count.GetValue(view);
                Host.Frame();
            }
            while ((int)count.GetValue(view) != samples);
            Play.Do("wait 0.0833", "key space", "wait 0.0167");
            Assert.NotNull(GameObject.Find("GazeView/UI_Canvas"));
            Assert.True(Later(() => GameObject.Find("GazeView/HeatMap_Canvas") != null));
        }

        [Fact]
        public void Mode_2_takes_the_numbers_in_order_and_the_result_keeps_the_best_time_and_leads_on()
        {
            Play.Title();
            Play.Do("key 3", "wait 5.1");
            Assert.Null(GameObject.Find("Text_Canvas/Hit_BackGround"));
            Dictionary<int, GameObject> panels = Enumerable.Range(1, 15).Select(i => GameObject.Find(i.ToString()))
                .ToDictionary(p => int.Parse(Picture(p.transform.Find("Image_Canvas/Mask/Image").gameObject)));
            Assert.True(Until(() => Raised().Count() == 15, 1));
            float start = UnityEngine.Time.time;

            // 2 before 1 is a miss: the camera shakes and the panel stays up.
            Assert.True(Hit(panels[2], () => GameObject.Find("Main Camera").transform.position.x != 0f));
            Play.Do("wait 0.5");
            Assert.Equal(15, Raised().Count());
            for (int n = 1; n <= 15; n++)
            {
                GameObject panel = panels[n];
                Assert.True(Hit(panel, () => panel.layer == 10), "panel " + n);
                Play.Do("wait 0.4");
            }
            Assert.Equal("FINISH!", Play.Get<Text>("Text_Canvas/Finish_txt").text);
            float time = UnityEngine.Time.time - start;

            // The heat map holds the end until the right arrow; then the result shows the time
            // and the one miss, a new record on the first round.
            Play.Do("wait 3");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            Play.Do("key right");
            Assert.True(Until(() => SceneManager.GetActiveScene().name == "ResultScene", 3));
            Play.Do("wait 1.5");
            Assert.Null(GameObject.Find("Canvas/Hit_txt"));
            string shown = Play.Get<Text>("Canvas/Time_txt/Time_Count_txt").text;
            Assert.InRange(float.Parse(shown.TrimEnd('s')), time - 1f, time + 1f);
            Assert.DoesNotContain("!", Play.Get<Text>("Canvas/Miss_txt/Miss_Count_txt").text);
            Play.Do("wait 0.6");
            Assert.Equal("1!", Play.Get<Text>("Canvas/Miss_txt/Miss_Count_txt").text);
            Assert.EndsWith("s", shown);
            Assert.Equal("NEW RECORD!", Play.Get<Text>("Canvas/Comment_txt").text);

            // Shown again, the same time is kept as the best and is no record.
            SceneManager.LoadScene("ResultScene");
            Play.Do("wait 2.1");
            Assert.Equal(shown, Play.Get<Text>("Canvas/Best_Time_txt/Best_Time_Count_txt").text);
            Assert.Equal("KEEP IT UP!", Play.Get<Text>("Canvas/Comment_txt").text);

            // Title by dwell, restart by key (exit ends the run: checked from the start command).
            Play.Do("enter Canvas/Title_btn", "wait 1.6");
            Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
            SceneManager.LoadScene("ResultScene");
            Play.Do("wait 2.1", "key r", "wait 0.6");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        // Mode 2 matches a panel to the order by its picture's file name: "05" is 5, "10" is 10.
        [Fact]
        public void Mode_2_names_each_panel_by_the_number_in_its_picture_file_name()
        {
            Play.Title();
            Play.Do("key 3", "wait 0.1");
            FieldInfo name = typeof(Enemy_Move).GetField("_name", BindingFlags.NonPublic | BindingFlags.Instance);
            var names = Enumerable.Range(1, 15).Select(i => GameObject.Find(i.ToString()))
                .ToDictionary(p => Picture(p.transform.Find("Image_Canvas/Mask/Image").gameObject), p => name.GetValue(p.GetComponent<Enemy_Move>()));
            Assert.Equal("5", names["05"]);
            Assert.Equal("10", names["10"]);
            Assert.All(names, n => Assert.Equal(int.Parse(n.Key).ToString(), n.Value));
        }

        // A higher score is a record in modes 0 and 1 (kept per mode), a shorter time in mode 2;
        // the same time again (25.2666664 s: a float with more than 7 digits) is none.
        [Theory]
        [InlineData(0, 3f, 5f, true)]
        [InlineData(0, 5f, 5f, false)]
        [InlineData(1, 2f, 3f, true)]
        [InlineData(2, 45f, 40f, true)]
        [InlineData(2, 25.2666664f, 25.2666664f, false)]
        public void The_result_keeps_a_new_best_score_or_time_and_says_so(int mode, float best, float result, bool record)
        {
            Play.Title();
            string key = "Best_Score_mode_" + mode;
            if (mode == 2)
            {
                SaveGame.Save<float>(key, best);
                Image_Create.Game_Time = 60f - result;
            }
            else
            {
                SaveGame.Save<int>(key, (int)best);
                Score_Manager.Coll_Points = (int)result;
            }
            Title_Manager.Mode = mode;
            SceneManager.LoadScene("ResultScene");
            Play.Do("wait 2.1");
            Text comment = Play.Get<Text>("Canvas/Comment_txt");
            Assert.Equal(record ? "NEW RECORD!" : "KEEP IT UP!", comment.text);
            Assert.Equal(record, comment.color.r == 1f && comment.color.g == 0f && comment.color.b == 0f);
            Assert.Equal(record ? result : best, SaveGame.Load<float>(key, -1f));
        }

        // One panel above 50 s left, two below, three at 40 or less, four at 20 or less.
        [Theory]
        [InlineData(55f, 1, 1)]
        [InlineData(49f, 2, 2)]
        [InlineData(40f, 3, 3)]
        [InlineData(20f, 4, 4)]
        public void Waves_grow_as_the_time_runs_low(float left, int wave, int drawn)
        {
            Play.Title();
            Play.Do("key 1", "wait 0.1");
            Game_Manager game = Play.Get<Game_Manager>("Game_Manager");
            Game_Manager.game_timer = left;
            Game_Manager.rand = Game_Manager.rand_dos = Game_Manager.rand_tres = Game_Manager.rand_cuatro = 0;
            game.Reset_Num();
            Play.Do("wait 0.6");
            Assert.Equal(wave, typeof(Game_Manager).GetField("enemy_num", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game));
            int[] slots = { Game_Manager.rand, Game_Manager.rand_dos, Game_Manager.rand_tres, Game_Manager.rand_cuatro };
            Assert.Equal(drawn, slots.Where(s => s != 0).Distinct().Count());
            Assert.All(slots.Where(s => s != 0), s => Assert.InRange(s, 1, 15));
        }

        // Dwells on the next panel with this tag to rise (looking around meanwhile) until hit() holds.
        static bool Hit(string tag, Func<bool> look, Func<bool> hit)
        {
            GameObject panel = null;
            List<GameObject> up = Raised().ToList();
            return Until(() =>
            {
                look();
                panel = Raised().FirstOrDefault(p => p.tag == tag && !up.Contains(p));
                up = Raised().ToList();
                return panel != null;
            }, 60) && Hit(panel, () => look() || hit());
        }

        static bool Hit(GameObject panel, Func<bool> hit)
        {
            Play.Do("point " + panel.name);
            bool done = Until(hit, 2);
            Play.Do("mouse 5 5");
            return done;
        }

        static IEnumerable<GameObject> Raised()
        {
            return GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("Bad_Enemy"))
                .Where(p => p.transform.position.z < -1.5f);
        }

        static string Picture(GameObject image)
        {
            return image.GetComponent<Image>().sprite.texture.name;
        }

        // Runs frames until done() holds, at most the given seconds of game time.
        static bool Until(Func<bool> done, float seconds)
        {
            for (int i = 0; !done(); i++)
            {
                if (i >= seconds * 60)
                {
                    return false;
                }
                Host.Frame();
            }
            return true;
        }

        // Runs frames until done() holds, as long as work on other threads may take (20 s).
        static bool Later(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 20000)
            {
                Host.Frame();
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }
    }
}
