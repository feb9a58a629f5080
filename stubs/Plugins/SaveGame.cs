// Stand-in for the asset store's Save Game Free (BayatGames.SaveGameFree): one text file per key under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace BayatGames.SaveGameFree
{
    /// <summary>
    /// Keeps each value as invariant text in its own file, so an int saved can be read back as a
    /// float and an enum by name or number. A missing or unreadable value gives the default.
    /// </summary>
    public static class SaveGame
    {
        private static readonly object gate = new object();

        public static void Save<T>(string identifier, T obj)
        {
            string text;
            IFormattable formattable = obj as IFormattable;
            if (obj == null) text = "";
            else if (obj is Enum) text = obj.ToString();
            else if (obj is float || obj is double) text = formattable.ToString("R", CultureInfo.InvariantCulture);
            else if (formattable != null) text = formattable.ToString(null, CultureInfo.InvariantCulture);
            else text = obj.ToString();

            lock (gate)
            {
                string path = PathOf(identifier);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text, new UTF8Encoding(false));
            }
        }

        public static T Load<T>(string identifier, T defaultValue)
        {
            string text;
            lock (gate)
            {
                string path = PathOf(identifier);
                if (!File.Exists(path)) return defaultValue;
                text = File.ReadAllText(path, Encoding.UTF8);
            }
            try
            {
                return (T)Parse(text, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text.Trim(), true);
            if (type == typeof(bool)) return bool.Parse(text.Trim());
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
            {
                // "1.5" saved as float and read as int is rounded down, as a cast would.
                double d = double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                return Convert.ChangeType(Math.Floor(d), type, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
        }

        // Keys become file names; characters a file name can't hold are escaped.
        private static string PathOf(string identifier)
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, Uri.EscapeDataString(identifier ?? "") + ".txt");
        }
    }
}
