/*
 * Turns gaze samples into PNG images. Calc flips each sample's y from screen rows to image rows
 * and makes the player's folder. For each set flag it builds a Bitmap with HeatMap, Path_Image or
 * Point_Image and passes it to Save, which writes and disposes it. HeatMap sums a falloff weight
 * per pixel, scales by the peak and colors the result through Ramp; the other two draw with GDI+
 * on a bitmap cleared to transparent. Nothing is kept between calls, so each call stands alone.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace HeatMap_Calc
{
    /// <summary>
    /// Builds the gaze record's images from screen samples (pixels, origin bottom-left) with
    /// System.Drawing only, so it can run on a worker thread. Each flag writes its own file in
    /// YOUR_RECORD/&lt;player&gt;/ under the working directory: _HM.png (heat map, transparent where no
    /// gaze), _Line.png (the path), _Point.png (the samples as dots), all at the given resolution.
    /// </summary>
    public class Calc_Class
    {
        private const string RECORD_FOLDER = "YOUR_RECORD";
        private const float LINE_WIDTH = 3f;
        private const float DOT_RADIUS = 4f;

        /// <param name="pos">pos[i,0] = screen x, pos[i,1] = screen y of sample i</param>
        /// <param name="resolution">[0] = width, [1] = height</param>
        /// <param name="count">number of samples to use</param>
        /// <param name="radius">heat map radius of one sample, in pixels</param>
        public void Calc(int[,] pos, int[] resolution, int count, int radius, bool heatmap, bool line, bool point, string date, string player)
        {
            // resolution needs at least two entries and pos at least count rows; a count larger
            // than pos's rows throws in the loop below, before any folder or file is made.
            int width = resolution[0];
            int height = resolution[1];

            //スクリーン座標(左下原点)を画像座標(左上原点)へ
            PointF[] samples = new PointF[count];
            for (int i = 0; i < count; i++)
            {
                // With height 720, screen y 0 (the bottom) becomes image row 719 and screen y 719
                // becomes row 0.
                samples[i] = new PointF(pos[i, 0], height - 1 - pos[i, 1]);
            }

            string folder = Path.Combine(RECORD_FOLDER, player);
            Directory.CreateDirectory(folder);
            // date is used as the file name stem as given, so all images of one call share it, and
            // a repeated player and date give the same paths again.
            string stem = Path.Combine(folder, date);

            if (heatmap) Save(HeatMap(samples, width, height, radius), stem + "_HM.png");
            if (line) Save(Path_Image(samples, width, height), stem + "_Line.png");
            if (point) Save(Point_Image(samples, width, height), stem + "_Point.png");
        }

        //ヒートマップ：各注視点のまわり radius px に重みを足し、最大値で正規化して色と透明度に
        private static Bitmap HeatMap(PointF[] samples, int width, int height, int radius)
        {
            float[] heat = new float[width * height];
            // With radius 0 every d2 is >= r2, so no pixel gains weight and the heat map comes out
            // fully transparent.
            float r2 = radius * radius;
            foreach (PointF p in samples)
            {
                int cx = (int)p.X, cy = (int)p.Y;
                // A sample outside the image adds nothing, even where its circle would reach
                // inside.
                if (cx < 0 || cy < 0 || cx >= width || cy >= height) continue;
                for (int y = Math.Max(0, cy - radius); y <= Math.Min(height - 1, cy + radius); y++)
                {
                    for (int x = Math.Max(0, cx - radius); x <= Math.Min(width - 1, cx + radius); x++)
                    {
                        float d2 = (x - cx) * (x - cx) + (y - cy) * (y - cy);
                        if (d2 >= r2) continue;
                        // Weight falls from 1 at the sample to 0 at radius, then is squared: with
                        // radius 10, a pixel at distance 5 has d2 25 and w 0.75, so it gains
                        // 0.5625.
                        float w = 1f - d2 / r2;
                        heat[y * width + x] += w * w;
                    }
                }
            }

            float max = 0f;
            foreach (float h in heat) max = Math.Max(max, h);

            int[] argb = new int[width * height];
            for (int i = 0; i < argb.Length; i++)
            {
                // This skip also keeps heat/max below from dividing by zero when no pixel got any
                // weight and max is 0.
                if (heat[i] <= 0f) continue; // 視線のない所は透明
                // The square root lifts weak areas: a pixel at a quarter of the peak gets v 0.5,
                // which gives alpha 100 and green.
                double v = Math.Sqrt(heat[i] / max);
                // Alpha reaches 200 at the peak and is at least 1 for any pixel with gaze, so no
                // such pixel turns fully transparent.
                int alpha = Math.Max(1, (int)Math.Round(200 * v));
                argb[i] = Color.FromArgb(alpha, Ramp(v)).ToArgb();
            }

            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
            {
                // Rows are copied one by one because Stride can be wider than width*4 bytes.
                Marshal.Copy(argb, y * width, data.Scan0 + y * data.Stride, width);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        // 0 blue, 0.25 cyan, 0.5 green, 0.75 yellow, 1 red.
        private static Color Ramp(double v)
        {
            double r = Clamp01(4 * v - 2);
            // Green rises until v is 0.25, holds, then falls after 0.75: v 0.875 gives r 1, g 0.5
            // and b 0, an orange.
            double g = v < 0.75 ? Clamp01(4 * v) : Clamp01(4 - 4 * v);
            double b = Clamp01(2 - 4 * v);
            return Color.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
        }

        private static double Clamp01(double v)
        {
            return v < 0 ? 0 : v > 1 ? 1 : v;
        }

        //視線の軌跡
        private static Bitmap Path_Image(PointF[] samples, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.FromArgb(255, 255, 64, 0), LINE_WIDTH))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                pen.LineJoin = LineJoin.Round;
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                // DrawLines needs at least two points; with fewer the image stays empty.
                if (samples.Length >= 2) g.DrawLines(pen, samples);
            }
            return bitmap;
        }

        //注視点のプロット
        private static Bitmap Point_Image(PointF[] samples, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(Color.FromArgb(255, 0, 96, 255)))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Each dot is centered on its sample with DOT_RADIUS px around it; later samples
                // are drawn over earlier ones.
                foreach (PointF p in samples) g.FillEllipse(brush, p.X - DOT_RADIUS, p.Y - DOT_RADIUS, 2 * DOT_RADIUS, 2 * DOT_RADIUS);
            }
            return bitmap;
        }

        private static void Save(Bitmap bitmap, string path)
        {
            // The using disposes the bitmap even when the write fails.
            using (bitmap)
            {
                bitmap.Save(path, ImageFormat.Png);
            }
        }
    }
}
