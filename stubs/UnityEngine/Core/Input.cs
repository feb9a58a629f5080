// Stand-in for Unity's engine core (Input, KeyCode): state only, fed by the typed commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> s_Held = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_Pending = new Dictionary<KeyCode, int>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.ContainsKey(key);
        }

        // By Unity's key name: "left", "right".
        public static bool GetKey(string name)
        {
            // If ParseKey cannot read the name, Enum.TryParse leaves key at KeyCode 0, and that
            // value is looked up like any other. Unity throws an ArgumentException for an unknown
            // key name.
            KeyCode key;
            ParseKey(name, out key);
            return GetKey(key);
        }

        // Key names of GetKey(string) and the typed commands (also "esc").
        internal static bool ParseKey(string name, out KeyCode key)
        {
            string n = name.ToLowerInvariant();
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                key = KeyCode.Alpha0 + (n[0] - '0');
                return true;
            }
            switch (n)
            {
                case "esc": key = KeyCode.Escape; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
            }
            return System.Enum.TryParse(n, true, out key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        // The key goes down at the start of the next frame and stays held for `frames` frames.
        internal static void Press(KeyCode key, int frames)
        {
            s_Pending[key] = frames;
        }

        internal static void BeginFrame()
        {
            foreach (KeyValuePair<KeyCode, int> press in s_Pending)
            {
                s_Down.Add(press.Key);
                s_Held[press.Key] = press.Value;
            }
            s_Pending.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            foreach (KeyCode key in new List<KeyCode>(s_Held.Keys))
            {
                if (--s_Held[key] <= 0)
                {
                    s_Held.Remove(key);
                }
            }
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3,
        B = 98, C, D, E,
        G = 103,
        M = 109,
        R = 114, S, T,
        X = 120,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        Mouse0 = 323
    }
}
