/*
 * Drives the game's title scene through xUnit tests. Each test first calls Play.Title, then sends
 * text commands through Play.Do, such as "click path", "key t", "select path index", "enter path"
 * or "wait seconds". It then checks scene objects, the SaveGame store, static fields and files
 * under Play.Folder. Tests share that state, so some restore a static field, the localisation CSV
 * or picture folders in finally blocks, and some end by putting saved choices back. Scene objects
 * are looked up again after each ReloadTitle, because loading a scene replaces them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TitleJobsTests
    {
        /// <summary>
        /// Path prefixes for the player panel and the gaze trace panel, joined with a child name in
        /// Play.Get and Play.Do commands.
        /// </summary>
        const string Panel = "Option_Canvas/Player_Panel/";
        const string Trace = "Option_Canvas/GazeTrace_Panel/";

        // An object under an active root, inactive ones too.
        static T At<T>(string root, string path) where T : Component
        {
            // GameObject.Find searches only active objects, while Transform.Find also reaches
            // inactive children, so the root must be active; a missing root or path gives null and
            // the next call throws.
            return GameObject.Find(root).transform.Find(path).GetComponent<T>();
        }

        static void ReloadTitle()
        {
            // SceneManager.LoadScene finishes on a later frame, so the wait lets the new scene's
            // objects start before callers query them.
            SceneManager.LoadScene("TitleScene");
            Play.Do("wait 0.2");
        }

        static string Res(string folder)
        {
            // A folder such as "../MyDogs" resolves to a sibling of YOUR_RESOURCES rather than a
            // folder inside it.
            return Path.Combine(Play.Folder, "YOUR_RESOURCES", folder);
        }

        // A folder of `count` pictures copied from the shipped ones.
        static string Pictures(string folder, int count)
        {
            string dir = Res(folder);
            Directory.CreateDirectory(dir);
            for (int i = 1; i <= count; i++)
            {
                // Copies are named with two digits, so count 3 gives 01.png, 02.png and 03.png;
                // overwriting lets a rerun reuse a leftover folder, and count 0 leaves it empty.
                File.Copy(Res("All/Sample/sample_01.png"), Path.Combine(dir, i.ToString("00") + ".png"), true);
            }
            return dir;
        }

        /// <summary>
        /// With no licence file the prompt shows; accepting hides it and writes OK as the first
        /// line plus a Memory: line among the rest.
        /// </summary>
        [Fact]
        public void Licence_Y_accepts_and_writes_OK_with_system_details()
        {
            Play.Title();
            File.Delete(Play.Licence);
            SceneManager.LoadScene("TitleScene");
            Play.Do("wait 0.1");
            Assert.True(Play.Get<Canvas>("Licence_Canvas").enabled);

            Play.Do("click Licence_Canvas/Y_Btn", "wait 0.1");

            Assert.False(Play.Get<Canvas>("Licence_Canvas").enabled);
            string[] lines = File.ReadAllLines(Play.Licence);
            Assert.Equal("OK", lines[0]);
            Assert.Contains(lines, l => l.StartsWith("Memory:"));
        }

        /// <summary>
        /// The Date line follows the first line so the two cases differ only in that first line: OK
        /// skips the prompt, No shows it again.
        /// </summary>
        [Theory]
        [InlineData("OK", false)]
        [InlineData("No", true)]
        public void Licence_prompt_is_skipped_only_when_the_file_starts_with_OK(string first, bool shown)
        {
            Play.Title();
            File.WriteAllText(Play.Licence, first + "\nDate:01/01/2026 00:00:00\n");
            ReloadTitle();
            Assert.Equal(shown, Play.Get<Canvas>("Licence_Canvas").enabled);
        }

        // Quitting can't be undone in-process: seen from the start command, input left open.
        [Theory]
        [InlineData("click Licence_Canvas/N_Btn", "No")]
        [InlineData("click Licence_Canvas/Y_Btn;key esc", "OK")]
        [InlineData("click Licence_Canvas/Y_Btn;click Canvas/Quit_btn", "OK")]
        public void Licence_N_Esc_and_the_quit_button_end_the_game(string commands, string licence)
        {
            // The built game runs in its own process so its exit can be seen; deleting the licence
            // first makes every command list start at the prompt.
            Play.Title();
            File.Delete(Play.Licence);
            // Redirecting standard input and output requires UseShellExecute to be false.
            ProcessStartInfo start = new ProcessStartInfo("mono", "Game.exe") { WorkingDirectory = Play.Folder, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            // MONO_IOMAP=all makes Mono match file paths without regard to case or slash
            // direction.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["GAME_SAVE_DIR"] = Path.Combine(Play.Folder, "quit-saves");
            using (Process game = Process.Start(start))
            {
                // The empty handler with BeginOutputReadLine keeps draining the child's output, so
                // a full pipe cannot stall it.
                game.OutputDataReceived += delegate { };
                game.BeginOutputReadLine();
                // Each semicolon becomes a newline, one command per line, after a 0.3 second wait
                // for the title; input stays open because the game must exit by itself.
                game.StandardInput.WriteLine("wait 0.3\n" + commands.Replace(';', '\n'));
                game.StandardInput.Flush();
                // A game still running after 15 seconds is killed so it cannot outlive the test,
                // and the assertion then fails with the message.
                bool ended = game.WaitForExit(15000);
                if (!ended)
                {
                    game.Kill();
                }
                Assert.True(ended, "the game is still running");
            }
            // N leaves No as the first line, while Esc and the quit button both come after Y, so
            // the file holds OK.
            Assert.Equal(licence, File.ReadLines(Play.Licence).First());
        }

        /// <summary>
        /// Index 1 of the language dropdown is Japanese and 0 English; the colour dropdown sits on
        /// the gaze trace panel, which may be inactive, hence At.
        /// </summary>
        [Fact]
        public void Language_dropdown_translates_labels_texts_and_dropdowns_and_is_saved()
        {
            Play.Title();
            TMP_Dropdown colours = At<TMP_Dropdown>("Option_Canvas", "GazeTrace_Panel/GazeTraceColor_Dropdown");
            try
            {
                Play.Do("select Canvas/Language_Dropdown 1", "wait 0.1");
                Assert.Equal("せってい", Play.Get<TextMeshProUGUI>("Canvas/Option_btn/Text").text);
                Assert.Equal("でているじかん", Play.Get<Text>(Panel + "Stay_Label").text);
                Assert.Equal("あか", colours.options[1].text);
                Assert.Equal(Langage.Japanese, SaveGame.Load("Langage", Langage.English));

                // Only the static field is reset before the reload, and the labels stay Japanese,
                // which shows the scene takes its language from the saved Langage value.
                Localize.langage = Langage.English;
                ReloadTitle();
                // The reload destroyed the old dropdown, so it is found again; that same reference
                // is reused after switching back, so its options are translated in place.
                colours = At<TMP_Dropdown>("Option_Canvas", "GazeTrace_Panel/GazeTraceColor_Dropdown");
                Assert.Equal("でているじかん", Play.Get<Text>(Panel + "Stay_Label").text);
                Assert.Equal("あか", colours.options[1].text);

                Play.Do("select Canvas/Language_Dropdown 0", "wait 0.1");
                Assert.Equal("Options", Play.Get<TextMeshProUGUI>("Canvas/Option_btn/Text").text);
                Assert.Equal("Red", colours.options[1].text);
            }
            finally
            {
                // Other tests read English texts, so the static is reset even when an assertion
                // fails.
                Localize.langage = Langage.English;
            }
        }

        [Fact]
        public void Localize_reads_only_the_game_block_of_the_CSV_with_columns_named_by_the_header()
        {
            Play.Title();
            string csv = Path.Combine(Play.Folder, "Game_Data", "StreamingAssets", "Localize_TextFile.csv");
            string shipped = File.ReadAllText(csv);
            // Eight colour keys with the placeholder c in both language columns, for example
            // BLACK,c,c, placed in the #3DG07 block.
            string colours = string.Concat("BLACK RED YELLOW MAGENTA GREEN CYAN BLUE WHITE".Split(' ').Select(k => k + ",c,c\n"));
            try
            {
                Play.Log();
                // Lines starting with # split the file into blocks, and only #3DG07 is expected to
                // load: ##OPTION is skipped, Setup wins over the later Again, and the rows under
                // #3DG01 and #3DG99 are ignored.
                File.WriteAllText(csv, "Id,Eng,Jpn\n#3DG01,,\nOPTION,Other game,ほか\n#3DG07,,\n##OPTION,Note,メモ\nOPTION,Setup,セット\n"
                    + "OPTION,Again,ふたたび\n" + colours + "#3DG99,,\nQUIT,Other game,ほか\n");
                ReloadTitle();
                Assert.Equal("Setup", Play.Get<TextMeshProUGUI>("Canvas/Option_btn/Text").text);
                // QUIT exists only outside the read block, so the button keeps the key as its text
                // and the log gains the entry false : QUIT.
                Assert.Equal("QUIT", Play.Get<TextMeshProUGUI>("Canvas/Quit_btn/Text").text);
                Assert.Contains("false : QUIT", Play.Log());

                Play.Do("select Canvas/Language_Dropdown 1", "wait 0.1");
                // The column for Japanese is found through the Jpn header, giving セット from the
                // same row.
                Assert.Equal("セット", Play.Get<TextMeshProUGUI>("Canvas/Option_btn/Text").text);
            }
            finally
            {
                // The shipped CSV is written back whatever the outcome.
                File.WriteAllText(csv, shipped);
                Localize.langage = Langage.English;
            }
        }

        [Fact]
        public void Title_buttons_by_click_or_dwell_and_T_switch_screens_and_M_toggles_the_cursor()
        {
            Play.Title();
            GameObject title = GameObject.Find("Canvas");
            Canvas options = Play.Get<Canvas>("Option_Canvas");
            // Options count as open only when the canvas is enabled and its object is active in
            // the hierarchy.
            bool Options() => options.enabled && options.gameObject.activeInHierarchy;

            Play.Do("click Canvas/Option_btn");
            Assert.True(Options() && !title.activeSelf);
            // T returns from the options to the title; the second click shows that leaving by T
            // keeps the options button working.
            Play.Do("key t", "wait 0.1");
            Assert.True(!Options() && title.activeSelf);
            Play.Do("click Canvas/Option_btn");
            Assert.True(Options(), "the options button no longer opens the options");

            Play.Do("key t", "wait 0.1", "click Canvas/Image_Select_btn");
            Assert.True(GameObject.Find("Image_Select_Canvas") != null);
            // The credit button sets the Zoom flag on the credit camera and deactivates Main
            // Camera, so GameObject.Find returns null for it until Back is clicked.
            Play.Do("key t", "wait 0.1", "click Canvas/Credit_btn");
            Assert.True(GameObject.Find("Credit_Camera").GetComponent<Animator>().GetBool("Zoom"));
            Assert.Null(GameObject.Find("Main Camera"));
            Play.Do("click Credit_Canvas/Back_Btn");
            Assert.True(GameObject.Find("Main Camera") && title.activeSelf);

            Play.Do("key m", "wait 0.1");
            Assert.False(UnityEngine.Cursor.visible);
            Play.Do("key m", "wait 0.1");
            Assert.True(UnityEngine.Cursor.visible);

            // A 2-second dwell presses a button; leaving it empties the gauge.
            Play.Do("enter Canvas/Option_btn", "wait 1");
            // One second into the two-second dwell the gauge is past half but not full and the
            // options are still closed; 1.1 seconds more presses the button.
            Slider gauge = Play.Get<Slider>("Canvas/Option_btn/Slider");
            Assert.True(!Options() && gauge.value > 0.5f && gauge.value < gauge.maxValue);
            Play.Do("wait 1.1");
            Assert.True(Options() && !title.activeSelf);
            // Leaving Back after one second empties its gauge to 0 without pressing it, so the
            // later 2.1 second dwell starts from zero.
            Play.Do("enter Option_Canvas/Back_Btn", "wait 1", "exit Option_Canvas/Back_Btn", "wait 0.1");
            Assert.True(Options() && Play.Get<Slider>("Option_Canvas/Back_Btn/Slider").value == 0);
            Play.Do("enter Option_Canvas/Back_Btn", "wait 2.1");
            Assert.True(!Options() && title.activeSelf);
        }

        /// <summary>
        /// Number keys count from one and modes from zero, so key 3 starts mode 2.
        /// </summary>
        [Theory]
        [InlineData("key 3", 2)]
        [InlineData("click Canvas/Game_Mode_1", 1)]
        [InlineData("enter Canvas/Game_Mode_0;wait 0.6;exit Canvas/Game_Mode_0;wait 0.1;enter Canvas/Game_Mode_0;wait 0.9", 0)]
        public void A_mode_starts_by_key_click_or_a_one_second_dwell(string commands, int mode)
        {
            Play.Title();
            // -1 is no mode, so a value left by another test cannot satisfy the last assertion.
            Title_Manager.Mode = -1;
            Play.Do(commands.Split(';'));
            Play.Do("wait 0.05");
            // In the dwell case the title is still active 0.95 seconds after re-entering, which
            // holds only if leaving reset the timer, since 0.6 plus 0.9 exceeds one second; 0.2
            // seconds later MainScene is active.
            if (mode == 0)
            {
                Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
                Play.Do("wait 0.2");
            }
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            Assert.Equal(mode, Title_Manager.Mode);
        }

        // The labels and the saved values of stay, dwell, hit tolerance (and target) of a player.
        static string[] Options(string player)
        {
            // Seven strings: the current player's three labels, then the named player's saved
            // stay, dwell, hit tolerance and target, with empty text for a missing key.
            return new[] { "Stay_txt", "Dwell_txt", "HitTolerance_txt" }.Select(l => Play.Get<Text>(Panel + l).text)
                .Concat(new[] { "Stay_Time_", "Dwell_Time_", "Collider_Difficult_", "Target_" }.Select(k => SaveGame.Load(k + player, ""))).ToArray();
        }

        [Fact]
        public void Player_options_are_kept_per_player_and_the_default_button_puts_them_back()
        {
            Play.Title();
            // Player index 3 is 03_Peach; sliding to 2.37 then pressing left leaves 2.2, the
            // arrows raise dwell from 1.0 to 1.1 and hit tolerance from 3 to 4, and cat is typed
            // as target.
            Play.Do("click Canvas/Option_btn", "select " + Panel + "Player_Dropdown 3", "slide " + Panel + "Stay_Slider 2.37",
                "key left", "wait 0.05", "click " + Panel + "Dwell_Right", "click " + Panel + "HitTolerance_Right",
                "type " + Panel + "Target_InputField cat");
            Assert.Equal(new[] { "2.2s", "1.1s", "4", "2.2", "1.1", "4", "cat" }, Options("03_Peach"));
            Play.Do("select " + Panel + "Player_Dropdown 0");
            // Guest keeps the defaults, shown as 1.5s, 1.0s and 3 but saved as 1.5, 1 and 3, with
            // no target.
            Assert.Equal(new[] { "1.5s", "1.0s", "3", "1.5", "1", "3", "" }, Options("Guest"));
            Play.Do("select " + Panel + "Player_Dropdown 3");
            Assert.Equal(new[] { "2.2s", "1.1s", "4" }, Options("03_Peach").Take(3));

            GameObject dialog = At<Transform>("Option_Canvas", "Player_Panel/Default_Dialog").gameObject;
            // Cancel closes the dialog and keeps the values; OK resets stay, dwell, hit tolerance
            // and their sliders but leaves the target.
            Play.Do("click " + Panel + "Default_Btn", "click " + Panel + "Default_Dialog/Cancel_Btn");
            Assert.False(dialog.activeSelf);
            Assert.Equal("2.2s", Options("03_Peach")[0]);
            Play.Do("click " + Panel + "Default_Btn", "click " + Panel + "Default_Dialog/OK_Btn");
            Assert.False(dialog.activeSelf);
            Assert.Equal(new[] { "1.5s", "1.0s", "3", "1.5", "1", "3", "cat" }, Options("03_Peach"));
            Assert.Equal(new[] { 1.5f, 1f, 3f }, new[] { "Stay", "Dwell", "HitTolerance" }.Select(n => Play.Get<Slider>(Panel + n + "_Slider").value));
        }

        [Theory]
        [InlineData("Stay", 50)]
        [InlineData("Dwell", 30)]
        public void Stay_and_dwell_arrows_step_a_tenth_up_to_the_slider_bounds_and_the_slider_rounds_down(string name, int top)
        {
            Play.Title();
            Text label = Play.Get<Text>(Panel + name + "_txt");
            // 2.99 shows and saves 2.9, not 3.0, because the slider rounds down to a tenth.
            Play.Do("click Canvas/Option_btn", "slide " + Panel + name + "_Slider 2.99");
            Assert.Equal("2.9s", label.text);
            Assert.Equal(2.9f, SaveGame.Load(name + "_Time_Guest", 0f));

            Play.Do("slide " + Panel + name + "_Slider 0.5");
            // Clicks an arrow 50 times and keeps each distinct label in order; 50 clicks exceed
            // the 45 steps of the widest range, so every walk ends held at a bound.
            string Walk(string arrow)
            {
                List<string> seen = new List<string>();
                for (int i = 0; i < 50; i++)
                {
                    Play.Do("click " + Panel + name + arrow);
                    seen.Add(label.text);
                }
                return string.Join(" ", seen.Distinct());
            }
            // Formats tenths as labels, so 6 gives 0.6s and 50 gives 5.0s.
            string Tenths(IEnumerable<int> tenths) => string.Join(" ", tenths.Select(t => (t / 10f).ToString("N1") + "s"));
            // From 0.5, right climbs to 5.0s for Stay and 3.0s for Dwell; left then runs from one
            // tenth below the top to 0.5s, which is what gets saved.
            Assert.Equal(Tenths(Enumerable.Range(6, top - 5)), Walk("_Right"));
            Assert.Equal(Tenths(Enumerable.Range(5, top - 5).Reverse()), Walk("_Left"));
            Assert.Equal(0.5f, SaveGame.Load(name + "_Time_Guest", 0f));
        }

        [Fact]
        public void Gaze_trace_settings_start_from_the_file_defaults_are_saved_there_and_G_toggles_them()
        {
            Play.Title();
            string settings = Res("Settings");
            // With the settings folder gone, the reload writes GeneralSetting.xml afresh with
            // default values.
            Directory.Delete(settings, true);
            ReloadTitle();
            XElement file = XElement.Load(Path.Combine(settings, "GeneralSetting.xml"));
            Assert.Equal(new[] { "0", "3", "5", "1", "false", "0" }, file.Elements().Select(e => e.Value));
            Assert.Equal(new[] { "Off", "3s", "5px" }, new[] { "GazeTraceEnable_Slider/Enable_txt", "GazeTraceTime_txt", "GazeTraceWidth_txt" }
                .Select(t => At<TextMeshProUGUI>("Option_Canvas", "GazeTrace_Panel/" + t).text));
            // The default colour index 1 is red, matching the colour dropdown's option 1.
            Assert.Equal(new Color(1f, 0f, 0f), Option_Manager.GazeTrace_Color);

            // G switches the trace on, plus raises the time from 3 to 4, minus lowers the width
            // from 5 to 4, and option 6 is blue; the file holds these values right after the
            // commands.
            Play.Do("key g", "wait 0.1", "click Canvas/Option_btn", "click Option_Canvas/GazeTrace_Tab", "click " + Trace + "GazeTraceTime_Plus",
                "click " + Trace + "GazeTraceWidth_Minus", "select " + Trace + "GazeTraceColor_Dropdown 6");
            Assert.True(Option_Manager.GazeTrace_Flag);
            file = XElement.Load(Path.Combine(settings, "GeneralSetting.xml"));
            Assert.Equal(new[] { "1", "4", "4", "6" }, file.Elements().Take(4).Select(e => e.Value));

            // After the reload the sliders and colour come from the saved file rather than the
            // defaults.
            ReloadTitle();
            Assert.Equal(new[] { 1f, 4f, 4f }, new[] { "GazeTraceEnable_Slider", "GazeTraceTime_Slider", "GazeTraceWidth_Slider" }.Select(s => At<Slider>("Option_Canvas", "GazeTrace_Panel/" + s).value));
            Assert.Equal(new Color(0f, 0f, 1f), Option_Manager.GazeTrace_Color);
            // A second G switches the trace off and writes 0 to the GazeTraceEnable element.
            Play.Do("key g", "wait 0.1");
            Assert.False(Option_Manager.GazeTrace_Flag);
            Assert.Equal("Off", At<TextMeshProUGUI>("Option_Canvas", "GazeTrace_Panel/GazeTraceEnable_Slider/Enable_txt").text);
            Assert.Equal("0", XElement.Load(Path.Combine(settings, "GeneralSetting.xml")).Element("GazeTraceEnable").Value);
        }

        [Fact]
        public void Picture_dropdowns_list_the_subfolders_and_the_chosen_one_is_used_and_saved()
        {
            Play.Title();
            // The folder is made before the reload so the title's scan lists it.
            Pictures("All/Mine", 3);
            try
            {
                ReloadTitle();
                Play.Do("click Canvas/Image_Select_btn");
                TMP_Dropdown all = Play.Get<TMP_Dropdown>("Image_Select_Canvas/All_Dropdown");
                TMP_Dropdown sequential = Play.Get<TMP_Dropdown>("Image_Select_Canvas/Sequential_Dropdown");
                // Names are sorted so the check does not depend on listing order.
                Assert.Equal(new[] { "Mine", "Sample" }, all.options.Select(o => o.text).OrderBy(s => s));
                Assert.Equal("数字", sequential.captionText.text);

                // Choosing by the option's index loads that folder's three pictures and saves its
                // name.
                Play.Do("select Image_Select_Canvas/All_Dropdown " + all.options.FindIndex(o => o.text == "Mine"));
                Assert.Equal(3, Image_Create.Hit_The_All_path.Count);
                Assert.Equal("Mine", SaveGame.Load("all_dropdown_select", ""));

                // A folder chosen in the dialog outside YOUR_RESOURCES, then the title again.
                Object.FindObjectOfType<Image_Create>().Folder_path_Change_All(Pictures("../MyDogs", 6));
                // Pictures both makes the outside folder and returns its path, and its six
                // pictures replace the list.
                Assert.Equal(6, Image_Create.Hit_The_All_path.Count);
                ReloadTitle();
                Play.Do("click Canvas/Image_Select_btn");
                all = Play.Get<TMP_Dropdown>("Image_Select_Canvas/All_Dropdown");
                // After the reload the dropdown still lists only folders inside All, and both
                // picture lists are filled again.
                Assert.Equal(new[] { "Mine", "Sample" }, all.options.Select(o => o.text).OrderBy(s => s));
                Assert.NotEmpty(Image_Create.Hit_The_All_path);
                Assert.NotEmpty(Image_Create.Same_Correct_path);
            }
            finally
            {
                // Both folders are removed even when an assertion fails, so later runs scan only
                // the shipped folders.
                Directory.Delete(Res("All/Mine"), true);
                Directory.Delete(Res("../MyDogs"), true);
            }
        }

        // The folder dialog's choice goes to these methods (the dialog itself needs a display),
        // and a dropdown's change later reloads every list from the saved folders;
        // names: the method's suffix, the list it fills.
        [Theory]
        [InlineData("All Hit_The_All_path", "All/Empty", 0, "no Images", "All/Sample", 15)]
        [InlineData("Same_correct Same_Correct_path", "Same/Correct/Empty", 0, "no Images", "Same/Correct/Sample", 4)]
        [InlineData("Same_other Same_Incorrect_path", "Same/Others/Empty", 0, "no Images", "Same/Others/Sample", 2)]
        [InlineData("sequential The_Order_path", "Sequential/Few", 14, "short of Images", "Sequential/数字", 15)]
        [InlineData("sequential The_Order_path", "Sequential/Full", 15, null, "Sequential/Full", 15)]
        public void A_chosen_folder_with_too_few_pictures_falls_back_to_the_samples_with_a_caution(string names, string folder, int pictures, string caution, string used, int count)
        {
            Play.Title();
            // Empty or 14-picture folders are refused: All and the Same lists fall back to their
            // Sample folders of 15, 4 and 2 pictures, and sequential falls back to 数字 with 15; a
            // folder of 15 is kept without caution.
            string dir = Pictures(folder, pictures);
            try
            {
                Play.Do("wait 0.2", "click Canvas/Image_Select_btn");
                string[] name = names.Split(' ');
                Image_Create create = Object.FindObjectOfType<Image_Create>();
                // The method named by the first word is called through reflection with the folder
                // path, as the dialog would call it.
                typeof(Image_Create).GetMethod("Folder_path_Change_" + name[0]).Invoke(create, new object[] { dir });
                Assert.Equal(caution != null, GameObject.Find("Image_Select_Canvas/Caution_Panel") != null);
                // With no caution expected, Contains with an empty string passes for any text.
                Assert.Contains(caution ?? "", At<Text>("Image_Select_Canvas", "Caution_Panel/CautionContent_txt").text);
                System.Action check = () =>
                {
                    // The list named by the second word is a static field, so it is read with a
                    // null target; each path's folder must end with the expected one.
                    List<string> paths = (List<string>)typeof(Image_Create).GetField(name[1]).GetValue(null);
                    Assert.Equal(count, paths.Count);
                    Assert.All(paths, p => Assert.EndsWith(used, Path.GetDirectoryName(p)));
                };
                check();
                // As DirectoryManager reloads on a dropdown's change.
                create.Awake();
                // Checking again after every list is rebuilt shows that the fallback survives a
                // reload.
                create.Load_Image();
                check();
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static TMP_Dropdown Entry()
        {
            // Index 1 of the dropdowns under BGM_List; a choice made through the mode 0 path is
            // read back here.
            return GameObject.Find("AudioSetting_Canvas_20210618/BGM_List").GetComponentsInChildren<TMP_Dropdown>()[1];
        }

        [Fact]
        public void Music_is_chosen_per_scene_from_the_BGM_folder_previewed_kept_and_played_in_the_game()
        {
            Play.Title();
            string mode0 = "AudioSetting_Canvas_20210618/BGM_List/BGM_Entry(Clone)#2/Dropdown";
            Play.Do("wait 0.2");
            Assert.Equal(new[] { "Defalt_BGM", "silence" }, Entry().options.Select(o => o.text));

            // Choosing silence for mode 0 plays it at once as a preview and saves it under
            // bgm_name_dataMode 0.
            Play.Do("select " + mode0 + " 1", "wait 0.1");
            AudioSource preview = Play.Get<AudioSource>("Selected_BGM/Defalt_BGM");
            Assert.True(preview.isPlaying);
            Assert.Equal("silence", Path.GetFileNameWithoutExtension(preview.clip.name));
            Assert.Equal("silence", SaveGame.Load("bgm_name_dataMode 0", ""));

            // Key 1 starts mode 0, whose BGM source must play the very clip object that was
            // previewed.
            Play.Do("key 1", "wait 0.1");
            AudioSource game = Play.Get<AudioSource>("BGM");
            Assert.Same(preview.clip, game.clip);
            Assert.True(game.isPlaying);

            // The reload shows the saved choice; Defalt_BGM is then chosen again so later tests
            // start with the default.
            ReloadTitle();
            Assert.Equal(1, Entry().value);
            Play.Do("select " + mode0 + " 0", "wait 0.1");
            Assert.Equal("Defalt_BGM", SaveGame.Load("bgm_name_dataMode 0", ""));
        }

        [Fact]
        public void Mute_by_B_or_the_button_shows_its_icon_and_is_kept_across_scenes()
        {
            Play.Title();
            // B mutes by setting the listener volume to 0, shows the Sound_Off sprite and saves
            // AudioMute as 1.
            Play.Do("key b", "wait 0.1");
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("Sound_Off", Play.Get<Image>("AudioSetting_Canvas_20210618/Mute_Btn").sprite.name);
            Assert.Equal(1, SaveGame.Load("AudioMute", 0));

            // The mute lasts into mode 0 and the game's own button shows it; clicking that button
            // unmutes and saves 0, which the Load default of 1 proves came from the save.
            Play.Do("key 1", "wait 0.3");
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("Sound_Off", Play.Get<Image>("Canvas/Mute_btn").sprite.name);
            Play.Do("click Canvas/Mute_btn", "wait 0.1");
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal("Sound_On", Play.Get<Image>("Canvas/Mute_btn").sprite.name);
            Assert.Equal(0, SaveGame.Load("AudioMute", 1));
        }
    }
}
