// Stand-in for Unity's engine core (typed commands as keyboard, mouse and EventSystem): not Unity's API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Commands
    {
        private static GameObject s_PointerOver;

        private static void Say(string line)
        {
            Debug.Write(line);
        }

        // Returns the frames that a `wait` asks for. A failing command is logged and the run goes on.
        internal static int Execute(string line)
        {
            try
            {
                return Run(line.Trim());
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return 0;
            }
        }

        private static int Run(string line)
        {
            if (line.Length == 0)
            {
                return 0;
            }
            int space = line.IndexOfAny(new[] { ' ', '\t' });
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string value;
            GameObject go;
            switch (verb)
            {
                case "key":
                    Press(rest, 1);
                    return 0;
                case "hold":
                    value = LastWord(ref rest);
                    Press(rest, (int)Math.Round(Number(value) * 60f));
                    return 0;
                case "mouse":
                    value = LastWord(ref rest);
                    Input.mousePosition = new Vector3(Number(rest), Number(value), 0f);
                    return 0;
                case "leftclick":
                    Input.Press(KeyCode.Mouse0, 1);
                    return 0;
                case "wait":
                    return (int)Math.Round(Number(rest) * 60f);
                case "quit":
                    Application.Quit();
                    return 0;
                case "ls":
                    List(rest);
                    return 0;
            }
            if (Array.IndexOf(new[] { "point", "enter", "exit", "click", "show", "select", "slide", "type" }, verb) < 0)
            {
                Say("Unknown command: " + line);
                return 0;
            }
            value = null;
            go = verb == "select" || verb == "slide" || verb == "type" ? FindWithRest(rest, out value) : Find(rest);
            if (go == null)
            {
                Say(verb + ": no object '" + rest + "'");
                return 0;
            }
            switch (verb)
            {
                case "point":
                    Input.mousePosition = ScreenPoint(go);
                    break;
                case "show":
                    Show(go);
                    break;
                case "enter":
                    if (Reachable(verb, go))
                    {
                        Enter(go);
                    }
                    break;
                case "exit":
                    // The pointer can always leave; only active, enabled handlers hear it.
                    Leave(go, null);
                    s_PointerOver = null;
                    break;
                case "click":
                    if (Reachable(verb, go))
                    {
                        // Only the click is sent, with no pointer down or up before it, unlike
                        // Unity's EventSystem, which sends a click only after a press and a
                        // release on the same object.
                        Hierarchy<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
                    }
                    break;
                default:
                    Widget(verb, go, value);
                    break;
            }
            return 0;
        }

        private static void Press(string name, int frames)
        {
            KeyCode key;
            if (Input.ParseKey(name, out key))
            {
                Input.Press(key, frames);
            }
            else
            {
                Say("Unknown key: " + name);
            }
        }

        // Not a number: the exception is logged and the command dropped.
        private static float Number(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string LastWord(ref string rest)
        {
            int space = rest.LastIndexOfAny(new[] { ' ', '\t' });
            string last = space < 0 ? rest : rest.Substring(space + 1);
            rest = space < 0 ? "" : rest.Substring(0, space).Trim();
            return last;
        }

        // PATH: names from a scene root ("Canvas/Title_btn"), inactive objects too; "Name#2" is
        // the second of the objects so named side by side.
        private static GameObject Find(string path)
        {
            return Walk(Level(null), path.Split('/'), 0);
        }

        private static GameObject Walk(List<GameObject> level, string[] parts, int index)
        {
            string name = parts[index];
            int nth = 1, n;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            {
                name = name.Substring(0, hash);
                nth = n;
            }
            foreach (GameObject go in level)
            {
                if (go.name == name && --nth == 0)
                {
                    if (index == parts.Length - 1)
                    {
                        return go;
                    }
                    return Walk(Level(go.transform), parts, index + 1);
                }
            }
            return null;
        }

        // The longest leading part of `rest` that names an object; the remainder is the value.
        private static GameObject FindWithRest(string rest, out string value)
        {
            value = "";
            for (int end = rest.Length; end > 0; end = rest.LastIndexOf(' ', end - 1))
            {
                GameObject go = Find(rest.Substring(0, end));
                if (go != null)
                {
                    value = rest.Substring(end).Trim();
                    return go;
                }
            }
            return null;
        }

        // As Find reads it: a later one of same-named siblings gets "#n".
        internal static string PathOf(GameObject go)
        {
            string path = null;
            for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                int nth = 0, count = 0;
                foreach (GameObject sibling in Level(t.m_Parent))
                {
                    count += sibling.name == t.gameObject.name ? 1 : 0;
                    nth = ReferenceEquals(sibling, t.gameObject) ? count : nth;
                }
                string name = t.gameObject.name + (nth > 1 ? "#" + nth : "");
                path = path == null ? name : name + "/" + path;
            }
            return path;
        }

        // The children of a transform, or the scene roots.
        private static List<GameObject> Level(Transform parent)
        {
            List<GameObject> level = new List<GameObject>();
            if (ReferenceEquals(parent, null))
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (ReferenceEquals(go.transform.m_Parent, null))
                    {
                        level.Add(go);
                    }
                }
            }
            else
            {
                foreach (Transform child in parent.m_Children)
                {
                    level.Add(child.gameObject);
                }
            }
            return level;
        }

        private static bool UnderCanvas(GameObject go)
        {
            for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (t.gameObject.GetComponent<Canvas>() != null)
                {
                    return true;
                }
            }
            return false;
        }

        // A UI object's position is taken as screen pixels; a world object goes through Camera.main.
        private static Vector3 ScreenPoint(GameObject go)
        {
            Vector3 p = go.transform.position;
            Camera camera = Camera.main;
            if (!UnderCanvas(go) && camera != null)
            {
                p = camera.WorldToScreenPoint(p);
            }
            return new Vector3(p.x, p.y, 0f);
        }

        // Pointer events reach an active object whose canvases are all enabled and whose raycast
        // filters (on it and its parents) let the point through.
        private static bool Reachable(string verb, GameObject go)
        {
            bool reached = go.activeInHierarchy;
            for (Transform t = go.transform; reached && !ReferenceEquals(t, null); t = t.m_Parent)
            {
                foreach (Component c in t.gameObject.m_Components)
                {
                    Canvas canvas = c as Canvas;
                    ICanvasRaycastFilter filter = c as ICanvasRaycastFilter;
                    // The named object is tested on its own, so nothing lying over it blocks the
                    // pointer, unlike Unity's EventSystem, which gives the event to the topmost
                    // raycast target under the pointer.
                    reached = reached && (canvas == null || canvas.enabled)
                        && (filter == null || !((Behaviour)c).isActiveAndEnabled || filter.IsRaycastLocationValid(ScreenPoint(go), null));
                }
            }
            if (!reached)
            {
                Say(verb + " " + PathOf(go) + ": not reached");
            }
            return reached;
        }

        // Every handler on one object (all are behaviours), while active and enabled.
        private static bool Execute<T>(GameObject go, Action<T, PointerEventData> call) where T : class
        {
            bool handled = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                T handler = c as T;
                if (handler != null && ((Behaviour)c).isActiveAndEnabled)
                {
                    handled = true;
                    try
                    {
                        // Each handler gets its own new PointerEventData with no pointer position
                        // or press data set here, where Unity's EventSystem fills one from the
                        // pointer and passes that same one to every handler.
                        call(handler, new PointerEventData());
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return handled;
        }

        // The first object up from `go` that handles the event gets it (ExecuteHierarchy).
        private static void Hierarchy<T>(GameObject go, Action<T, PointerEventData> call) where T : class
        {
            for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (Execute(t.gameObject, call))
                {
                    return;
                }
            }
        }

        // As the EventSystem: leaving the old object's branch and entering the new one's, up to
        // their common parent.
        private static void Enter(GameObject go)
        {
            GameObject old = s_PointerOver;
            if (ReferenceEquals(old, go))
            {
                return;
            }
            Transform common = null;
            if (old != null)
            {
                common = Leave(old, go);
            }
            s_PointerOver = go;
            for (Transform t = go.transform; !ReferenceEquals(t, null) && !ReferenceEquals(t, common); t = t.m_Parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, (h, e) => h.OnPointerEnter(e));
            }
        }

        // Exit to `old` and its parents that are not parents of `next`; returns the common parent.
        private static Transform Leave(GameObject old, GameObject next)
        {
            HashSet<Transform> keep = new HashSet<Transform>();
            for (Transform t = next == null ? null : next.transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                keep.Add(t);
            }
            for (Transform t = old.transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (keep.Contains(t))
                {
                    return t;
                }
                Execute<IPointerExitHandler>(t.gameObject, (h, e) => h.OnPointerExit(e));
            }
            return null;
        }

        // Without the widget the exception is logged and the command dropped.
        private static void Widget(string verb, GameObject go, string value)
        {
            if (!Reachable(verb, go))
            {
                return;
            }
            if (verb == "select")
            {
                go.GetComponent<TMP_Dropdown>().value = (int)Number(value);
            }
            else if (verb == "slide")
            {
                go.GetComponent<Slider>().value = Number(value);
            }
            else
            {
                InputField field = go.GetComponent<InputField>();
                field.text = value;
                field.onEndEdit.Invoke(value);
            }
        }

        private static void Show(GameObject go)
        {
            StringBuilder text = new StringBuilder();
            text.Append(PathOf(go)).Append(": activeSelf=").Append(go.activeSelf).Append(" activeInHierarchy=").Append(go.activeInHierarchy)
                .Append(" tag=").Append(go.tag).Append(" layer=").Append(go.layer);
            foreach (Component c in go.m_Components)
            {
                string state = c.Describe();
                text.Append("\n  ").Append(c.GetType().Name).Append(string.IsNullOrEmpty(state) ? "" : " " + state);
            }
            Say(text.ToString());
        }

        // The scene roots, or the children of PATH, with their components.
        private static void List(string path)
        {
            Transform parent = null;
            if (path.Length > 0)
            {
                GameObject found = Find(path);
                if (found == null)
                {
                    Say("ls: no object '" + path + "'");
                    return;
                }
                parent = found.transform;
            }
            StringBuilder text = new StringBuilder();
            foreach (GameObject go in Level(parent))
            {
                List<string> names = new List<string>();
                foreach (Component c in go.m_Components)
                {
                    if (!(c is Transform))
                    {
                        names.Add(c.GetType().Name);
                    }
                }
                if (text.Length > 0)
                {
                    text.Append('\n');
                }
                text.Append(PathOf(go)).Append(go.activeSelf ? "" : " (inactive)").Append(" [").Append(string.Join(", ", names.ToArray())).Append("]");
            }
            Say(text.Length > 0 ? text.ToString() : "(nothing)");
        }
    }
}
