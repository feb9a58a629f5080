/*
 * Checks the images that HeatMap_Calc writes for a small 320 by 200 screen, and the gaze trace
 * line in a round. The calc tests call Calc_Class.Calc directly with two fixed samples and read
 * the resulting PNG back with System.Drawing; the trace test plays the game through Play, feeds it
 * 240 mouse positions and then reads the LineRenderer.
 */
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
    /// Rules of the game's own classes that the jobs rest on. HeatMap_Calc writes under
    /// YOUR_RECORD/&lt;player&gt; in the working directory, so each test uses a player of its own.
    /// </summary>
    public class HeatMapCalcTests : IDisposable
    {
        private const int W = 320, H = 200;
        /// <summary>
        /// A fresh GUID per test instance, so runs and cases never share a record folder.
        /// </summary>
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
            // Removes this test's folder and then YOUR_RECORD itself, but the latter only when
            // nothing else is left in it.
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
        public void A_flag_writes_only_its_own_image_at_the_resolution_marking_the_samples_with_y_flipped(string suffix, bool heat, bool line, bool dots)
        {
            Calc(heat, line, dots);

            // Exactly one file is written, named from the "D" stem and the flag's suffix.
            Assert.Equal(new[] { "D" + suffix }, Directory.GetFiles(folder).Select(Path.GetFileName).ToArray());
            using (Bitmap image = new Bitmap(Path.Combine(folder, "D" + suffix)))
            {
                Assert.Equal(new Size(W, H), image.Size);
                // Bitmap rows count from the top, so the sample at y 20 lands on row 200 − 1 − 20
                // = 179.
                Assert.NotEqual(0, image.GetPixel(10, H - 1 - 20).A);
                Assert.NotEqual(0, image.GetPixel(300, H - 1 - 150).A);
                // The unflipped spot and a corner far from both samples stay transparent.
                Assert.Equal(0, image.GetPixel(10, 20).A);
                Assert.Equal(0, image.GetPixel(W - 1, H - 1).A);
            }
        }
    }

    public class GazeTraceTests
    {
        [Fact]
        public void In_game_the_trace_holds_the_pointer_of_the_last_GazeTrace_Time_seconds_and_G_hides_it()
        {
            Play.Title();
            // G on the title turns the trace on (3 s by default).
            Play.Do("key g", "wait 0.1", "key 1", "wait 0.1");
            // 240 frames of 1/60 s move the pointer right by 5 pixels each, from 0 to 1195, over 4
            // s.
            for (int i = 0; i < 240; i++)
            {
                Play.Do("mouse " + (i * 5) + " 360", "wait " + (1 / 60f));
            }

            LineRenderer line = Play.Get<LineRenderer>("GazeLinkLine");
            Assert.True(line.enabled);
            // Three seconds at 60 frames a second is about 180 points; the range allows a frame
            // either way.
            Assert.InRange(line.positionCount, 180, 182);
            Assert.Equal(1195f, Camera.main.WorldToScreenPoint(line.GetPosition(line.positionCount - 1)).x, 1);
            // The oldest kept point comes from about frame 60 of 240, at x = 60 × 5 = 300.
            Assert.InRange(Camera.main.WorldToScreenPoint(line.GetPosition(0)).x, 290f, 310f);
            Assert.Equal(new Color(1f, 0f, 0f), line.startColor);

            Play.Do("key g", "wait 0.1");
            Assert.False(line.enabled);
            // Hiding the trace also empties it.
            Assert.Equal(0, line.positionCount);
        }
    }
}
