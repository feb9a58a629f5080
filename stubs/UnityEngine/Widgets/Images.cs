// Stand-in for Unity's textures, sprites, WWW (local files only) and screenshots: sizes and names, no pixels.
using System.IO;
using Drawing = System.Drawing;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        // Takes the size of the PNG/JPG/BMP image in data.
        public bool LoadImage(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            using (Drawing.Image image = Drawing.Image.FromStream(stream))
            {
                width = image.Width;
                height = image.Height;
            }
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        // As in Unity, the new sprite's name is empty.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            return sprite;
        }
    }

    // Loads a file:// URL (backslashes allowed) at once, so it is done when made.
    public class WWW : System.IDisposable
    {
        private readonly string m_Name;
        private readonly byte[] m_Bytes;

        public WWW(string url)
        {
            string path = ScreenCapture.LocalSeparators(url.Substring("file://".Length));
            m_Name = Path.GetFileNameWithoutExtension(path);
            m_Bytes = File.ReadAllBytes(path);
        }

        // A new texture on each call, named after the file.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(m_Bytes);
                tex.name = m_Name;
                return tex;
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return AudioClip.FromWav(m_Name, m_Bytes);
        }

        // The file's bytes are managed memory: nothing to release.
        public void Dispose()
        {
        }
    }

    public static class ScreenCapture
    {
        // Writes a blank PNG of the screen's size at the end of the frame, as Unity writes the
        // frame's picture then; relative paths start at the working directory.
        public static void CaptureScreenshot(string filename)
        {
            string path = LocalSeparators(filename);
            Engine.AtEndOfFrame(() => Write(path));
        }

        private static void Write(string path)
        {
            string full = Path.GetFullPath(path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                Debug.Log("Failed to store screen shot (" + path + "): no folder " + folder);
                return;
            }
            using (Drawing.Bitmap bitmap = new Drawing.Bitmap(Screen.width, Screen.height))
            {
                using (Drawing.Graphics graphics = Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Drawing.Color.Black);
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, Drawing.Imaging.ImageFormat.Png);
                    File.WriteAllBytes(full, stream.ToArray());
                }
            }
        }

        // The scripts write Windows paths; on Linux a backslash is a separator too.
        internal static string LocalSeparators(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }
    }
}
