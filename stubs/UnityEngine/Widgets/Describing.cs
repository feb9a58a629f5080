// Stand-in helper (not Unity's): formats the widgets' state for the `show` command.
using System.Globalization;

namespace UnityEngine
{
    internal static class Describing
    {
        public static string Join(string head, string tail)
        {
            if (string.IsNullOrEmpty(head))
            {
                return tail;
            }
            return head + " " + tail;
        }

        public static string Quote(string s)
        {
            return "\"" + s.Replace("\n", "\\n") + "\"";
        }

        public static string Num(float f)
        {
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public static string Name(Object o)
        {
            if (o == null)
            {
                return "none";
            }
            Sprite sprite = o as Sprite;
            if (sprite != null && string.IsNullOrEmpty(sprite.name))
            {
                return Quote(sprite.texture.name);
            }
            return Quote(o.name);
        }
    }
}
