using System;
using System.Drawing;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Color = UnityEngine.Color;

namespace Tests
{
    /// <summary>
    /// Rules of the game's own classes that the jobs rest on (issue 3). HeatMap_Calc writes under
    /// YOUR_RECORD/&lt;player&gt; in the working directory, so each test uses a player of its own.
    /// </summary>
    public class HeatMapCalcTests : IDisposable
    {
        private const int W = 320, H = 200;
        private readonly string player = "test_" + Guid.NewGuid().ToString("N");
        private readonly string folder;
        // Screen samples (origin bottom-left): (10,20) and (300,150).
        private readonly int[,] samples = { { 10, 20 }, { 300, 150 } };

        public HeatMapCalcTests()
        {
            folder = Path.Combine(Environment.CurrentDirectory, "YOUR_RECORD", player);
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            string record = Path.GetDirectoryName(folder);
            if (Directory.Exists(record) && !Directory.EnumerateFileSystemEntries(record).Any()) Directory.Delete(record);
        }

        private void Calc(bool heat, bool line, bool dots)
        {
            new HeatMap_Calc.Calc_Class().Calc(samples, new[] { W, H }, 2, 5, heat, line, dots, "D", player);
        }

        [Theory]
        [InlineData("_HM.png", true, false, false)]
        [InlineData("_Line.png", false, true, false)]
        [InlineData("_Point.png", false, false, true)]
        public void Image_has_the_resolution_and_marks_the_samples_with_y_flipped(string suffix, bool heat, bool line, bool dots)
        {
            Calc(heat, line, dots);

            using (Bitmap image = new Bitmap(Path.Combine(folder, "D" + suffix)))
            {
                Assert.Equal(new Size(W, H), image.Size);
                Assert.NotEqual(0, image.GetPixel(10, H - 1 - 20).A);
                Assert.NotEqual(0, image.GetPixel(300, H - 1 - 150).A);
                // The unflipped spot and a corner far from both samples stay transparent.
                Assert.Equal(0, image.GetPixel(10, 20).A);
                Assert.Equal(0, image.GetPixel(W - 1, H - 1).A);
            }
        }

        [Theory]
        [InlineData("D_HM.png", true, false, false)]
        [InlineData("D_Line.png", false, true, false)]
        [InlineData("D_Point.png", false, false, true)]
        public void A_flag_writes_only_its_own_image(string file, bool heat, bool line, bool dots)
        {
            Calc(heat, line, dots);

            Assert.Equal(new[] { file }, Directory.GetFiles(folder).Select(Path.GetFileName).ToArray());
        }
    }

    /// <summary>
    /// The mute and the gaze trace, on the engine stand-in (static state: run these one at a time).
    /// </summary>
    public class MuteAndTraceTests : IDisposable
    {
        private readonly string saves = Path.Combine(Path.GetTempPath(), "mute_" + Guid.NewGuid().ToString("N"));

        public MuteAndTraceTests()
        {
            Host.Reset();
            Host.PersistentDataPath = saves;
        }

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(saves)) Directory.Delete(saves, true);
        }

        [Fact]
        public void Mute_applies_to_all_sound_and_is_kept_for_the_next_start()
        {
            AudioSetting_Canvas.num_static = 0;
            AudioSetting_Canvas.MixerChange();
            Assert.Equal(1, AudioSetting_Canvas.num_static);
            Assert.Equal(0f, AudioListener.volume);

            // As after a restart: the canvas's Start takes the saved state back.
            AudioSetting_Canvas.num_static = 0;
            AudioListener.volume = 1f;
            Host.AddScene("S", () => new GameObject("Audio").AddComponent<AudioSetting_Canvas>());
            Host.Boot();
            Host.Frame();
            Assert.Equal(1, AudioSetting_Canvas.num_static);
            Assert.Equal(0f, AudioListener.volume);

            AudioSetting_Canvas.MixerChange();
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void Trace_holds_the_pointer_of_the_last_GazeTrace_Time_seconds_and_G_hides_it()
        {
            Option_Manager.GazeTrace_Flag = true;
            Option_Manager.GazeTrace_Time = 1f;
            Option_Manager.GazeTrace_Width = 5f;
            Option_Manager.GazeTrace_Color = new Color(1f, 0f, 0f, 1f);
            Host.AddScene("S", () =>
            {
                GameObject camera = new GameObject("Main Camera");
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
                new GameObject("Trace").AddComponent<GazeLinkLine_Create>();
            });
            Host.Boot();
            for (int i = 0; i < 120; i++)
            {
                Host.Command("mouse " + (i * 10) + " 360");
                Host.Frame();
            }

            GazeLinkLine_Create trace = UnityEngine.Object.FindObjectOfType<GazeLinkLine_Create>();
            LineRenderer line = trace.GetComponent<LineRenderer>();
            Assert.True(line.enabled);
            Assert.InRange(line.positionCount, 60, 62); // 1 s of frames at 60 per second
            // The newest point is the pointer now, the oldest the pointer a second (60 frames) ago.
            Assert.Equal(1190f, Camera.main.WorldToScreenPoint(line.GetPosition(line.positionCount - 1)).x, 2);
            Assert.InRange(Camera.main.WorldToScreenPoint(line.GetPosition(0)).x, 580f, 600f);
            Assert.Equal(Option_Manager.GazeTrace_Color, line.startColor);

            trace.gazeLinkLineBoolReset();
            Host.Frame();
            Assert.False(line.enabled);
            Assert.Equal(0, line.positionCount);
        }
    }
}
