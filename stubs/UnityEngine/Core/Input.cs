// Stand-in for Unity's engine core (Input, KeyCode): state only, fed by the typed commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> s_Held = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_Pending = new Dictionary<KeyCode, int>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.ContainsKey(key);
        }

        // By Unity's key name: "left", "a", "1", "escape", "left shift" ...
        public static bool GetKey(string name)
        {
            KeyCode key;
            if (!ParseKey(name, out key))
            {
                throw new System.ArgumentException("Input Key named: " + name + " is unknown");
            }
            return GetKey(key);
        }

        // Key names of GetKey(string) and the typed commands (also "esc", "enter").
        internal static bool ParseKey(string name, out KeyCode key)
        {
            string n = name.Trim().ToLowerInvariant().Replace(" ", "");
            key = KeyCode.None;
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                key = KeyCode.Alpha0 + (n[0] - '0');
                return true;
            }
            switch (n)
            {
                case "esc": key = KeyCode.Escape; return true;
                case "enter": key = KeyCode.Return; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
            }
            return n.Length > 0 && !char.IsDigit(n[0]) && System.Enum.TryParse(n, true, out key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        // The key goes down at the start of the next frame and stays held for `frames` frames.
        internal static void Press(KeyCode key, int frames)
        {
            s_Pending[key] = frames < 1 ? 1 : frames;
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
            s_Up.Clear();
            foreach (KeyCode key in new List<KeyCode>(s_Held.Keys))
            {
                if (--s_Held[key] <= 0)
                {
                    s_Held.Remove(key);
                    s_Up.Add(key);
                }
            }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
