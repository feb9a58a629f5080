// Stand-in for the asset store's Save Game Free (BayatGames.SaveGameFree): one text file per key under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;

namespace BayatGames.SaveGameFree
{
    /// <summary>
    /// Keeps each value as invariant text in its own file, so an int saved can be read back as a
    /// float and an enum by name. A missing value gives the default.
    /// </summary>
    public static class SaveGame
    {
        public static void Save<T>(string identifier, T obj)
        {
            string text;
            IFormattable formattable = obj as IFormattable;
            if (obj is float) text = formattable.ToString("R", CultureInfo.InvariantCulture);
            else if (formattable != null) text = formattable.ToString(null, CultureInfo.InvariantCulture);
            else text = obj.ToString();

            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public static T Load<T>(string identifier, T defaultValue)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path)) return defaultValue;
            string text = File.ReadAllText(path);
            if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), text);
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        private static string PathOf(string identifier)
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, identifier + ".txt");
        }
    }
}
