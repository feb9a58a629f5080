// Stand-in for Unity's textures, sprites, WWW (local files only) and screenshots: sizes and names, no pixels.
using System;
using System.IO;
using Drawing = System.Drawing;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        BGRA32 = 14
    }

    public abstract class Texture : Object
    {
        public abstract int width { get; }
        public abstract int height { get; }
    }

    public class Texture2D : Texture
    {
        private int m_Width;
        private int m_Height;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            name = "";
            m_Width = width;
            m_Height = height;
            format = textureFormat;
        }

        public override int width
        {
            get { return m_Width; }
        }

        public override int height
        {
            get { return m_Height; }
        }

        public TextureFormat format { get; private set; }

        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        // Takes the size of the PNG/JPG/BMP image in data; anything else gives Unity's 8x8 placeholder.
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (Drawing.Image image = Drawing.Image.FromStream(stream))
                {
                    m_Width = image.Width;
                    m_Height = image.Height;
                }
                format = TextureFormat.RGBA32;
                return true;
            }
            catch (Exception)
            {
                m_Width = 8;
                m_Height = 8;
                return false;
            }
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        // As in Unity, the new sprite's name is empty.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            Sprite sprite = new Sprite();
            sprite.name = "";
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    // Loads a file:// URL (backslashes allowed) at once, so it is done when made.
    public class WWW : IDisposable
    {
        private readonly string m_Path;
        private readonly byte[] m_Bytes;

        public WWW(string url)
        {
            this.url = url;
            m_Path = LocalPath(url);
            if (m_Path == null)
            {
                error = "Unsupported URL (only file:// here): " + url;
            }
            else if (!File.Exists(m_Path))
            {
                error = "Couldn't open file " + m_Path;
            }
            else
            {
                m_Bytes = File.ReadAllBytes(m_Path);
            }
        }

        public string url { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public byte[] bytes
        {
            get { return m_Bytes ?? new byte[0]; }
        }

        // A new texture on each call, named after the file.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                tex.name = m_Path != null ? Path.GetFileNameWithoutExtension(m_Path) : "";
                return tex;
            }
        }

        public AudioClip GetAudioClip()
        {
            return GetAudioClip(true, false);
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            return GetAudioClip(threeD, false);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            string clipName = m_Path != null ? Path.GetFileNameWithoutExtension(m_Path) : "";
            return AudioClip.FromWav(clipName, bytes);
        }

        public void Dispose()
        {
        }

        private static string LocalPath(string url)
        {
            const string scheme = "file://";
            if (url == null || !url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string path = ScreenCapture.LocalSeparators(url.Substring(scheme.Length));
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            try
            {
                return Path.GetFullPath(path);
            }
            catch (Exception)
            {
                return path;
            }
        }
    }

    public static class ScreenCapture
    {
        // Writes a blank PNG of the screen's size at the end of the frame, as Unity writes the
        // frame's picture then; relative paths start at the working directory.
        public static void CaptureScreenshot(string filename)
        {
            CaptureScreenshot(filename, 1);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = LocalSeparators(filename);
            int scale = Math.Max(1, superSize);
            int width = Screen.width * scale;
            int height = Screen.height * scale;
            Host.AtEndOfFrame(() => Write(path, width, height));
        }

        private static void Write(string path, int width, int height)
        {
            string full = Path.GetFullPath(path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                Debug.Log("Failed to store screen shot (" + path + "): no folder " + folder);
                return;
            }
            try
            {
                using (Drawing.Bitmap bitmap = new Drawing.Bitmap(width, height))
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
            catch (Exception e)
            {
                Debug.Log("Failed to store screen shot (" + path + "): " + e.Message);
            }
        }

        // The scripts write Windows paths; on Linux a backslash is a separator too.
        internal static string LocalSeparators(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }
    }
}
