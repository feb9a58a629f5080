// Stand-in for Unity's engine core (the player loop: objects, scenes, messages, coroutines, frames): state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const int PrefabScene = -2;
        internal const int DontDestroyScene = -1;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<int, int> s_SceneIndex = new Dictionary<int, int>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<GameObject> s_Destroy = new List<GameObject>();
        private static readonly List<Action> s_EndOfFrame = new List<Action>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static int s_NextScene;
        private static int s_PendingLoad = -1;
        private static bool s_QuitRequested;
        private static double s_FixedTime;
        private static GameObject s_MouseOver;

        internal static bool Building;
        internal static bool InFrame;
        internal static bool Quitting;
        internal static int ActiveScene;
        internal static readonly FrameContext Context = new FrameContext();

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            go.m_SceneHandle = ActiveScene;
            Objects.Add(go);
        }

        // Live objects of the loaded scenes (and DontDestroyOnLoad), in creation order; no prefabs.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.IsPrefab)
                {
                    yield return go;
                }
            }
        }

        // Components of a type: of active objects, or of all objects and prefabs.
        internal static IEnumerable<Object> FindAll(Type type, bool everything)
        {
            foreach (GameObject go in Objects)
            {
                if (!everything && (go.IsPrefab || !go.activeInHierarchy))
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // GameObjects go at the end of the frame; a texture or sprite holds nothing to free.
        internal static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                s_Destroy.Add(gameObject);
            }
            else
            {
                // A component, texture or sprite is flagged destroyed at once, and a component
                // stays in its object's component list, unlike Unity, which delays every Destroy
                // until after the current Update loop and then removes the component.
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyPending()
        {
            foreach (GameObject go in s_Destroy)
            {
                if (!ReferenceEquals(go.m_Transform.m_Parent, null))
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                    go.m_Transform.m_Parent = null;
                }
                // No OnDisable or OnDestroy is sent to the destroyed object's components, unlike
                // Unity, which calls both.
                MarkDestroyed(go);
            }
            s_Destroy.Clear();
            Objects.RemoveAll(go => go.m_Destroyed);
            StopCoroutines(c => !c.m_Owner.IsAlive);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        // The scripts keep root GameObjects of the scene.
        internal static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).m_SceneHandle = DontDestroyScene;
        }

        // The start makes prefabs of root objects.
        internal static GameObject MakePrefab(GameObject go)
        {
            go.m_SceneHandle = PrefabScene;
            return go;
        }

        // ---- lifecycle messages ----

        // A method of the component's class (or a base class of the game's) by name, private too.
        private static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Messages.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                s_Messages[type] = methods;
            }
            MethodInfo found;
            if (methods.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[name] = found;
            return found;
        }

        // Calls the message if the component has it; an exception is logged and the frame goes on.
        internal static object Send(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return null;
        }

        internal static void SendToObject(GameObject go, string name, object arg = null)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Awoken)
                {
                    Send(c, name, arg);
                }
            }
        }

        internal static void Awake(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                // Only Awake is sent here, with no OnEnable after it, unlike Unity, which follows
                // Awake with OnEnable for an enabled behaviour.
                Send(c, "Awake");
            }
        }

        // Awake for the components of an active object (not a prefab), until one of them
        // deactivates it.
        private static void WakeObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.activeInHierarchy && !go.IsPrefab)
                {
                    Awake(c);
                }
            }
        }

        // Awake for the components of the active objects of a hierarchy, parents first.
        internal static void WakeTree(GameObject go)
        {
            WakeObject(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                WakeTree(child.m_GameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now && !Building)
            {
                WakeTree(go);
            }
            else if (wasActive && !now)
            {
                // On deactivation this only stops coroutines and sends no OnDisable, unlike Unity,
                // which calls OnDisable on the behaviours that go inactive.
                StopCoroutines(c => !c.m_Owner.gameObject.activeInHierarchy);
            }
        }

        private static bool Ready(Component c)
        {
            return c.m_Started && c.IsEnabled && c.m_GameObject.activeInHierarchy;
        }

        // Start, once, before a behaviour's first Update (an IEnumerator Start runs as a coroutine).
        private static void RunStarts()
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Started && c.IsEnabled && go.activeInHierarchy && !s_Destroy.Contains(go))
                    {
                        c.m_Started = true;
                        IEnumerator routine = Send(c, "Start") as IEnumerator;
                        if (routine != null)
                        {
                            StartCoroutine((MonoBehaviour)c, routine);
                        }
                    }
                }
            }
        }

        private static void Broadcast(string name)
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (Ready(c))
                    {
                        Send(c, name);
                    }
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_Routine.Current;
                co.m_Frame = Time.frameCount;
                co.m_Wait = Coroutine.Wait.NextFrame;
                Coroutine inner = y as Coroutine;
                if (inner != null)
                {
                    if (inner.m_Done)
                    {
                        continue;
                    }
                    inner.m_Waiter = co;
                    co.m_Wait = Coroutine.Wait.Other;
                }
                else if (y is WaitForSeconds)
                {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = Coroutine.Wait.EndOfFrame;
                }
                return;
            }
        }

        // A finished coroutine resumes the one that waits for it at once.
        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine waiter = co.m_Waiter;
            if (waiter != null && !waiter.m_Done)
            {
                Step(waiter);
            }
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (!co.m_Done && match(co))
                {
                    co.m_Done = true;
                }
            }
        }

        // null and anything unknown (e.g. a WWW) continue next frame; WaitForSeconds in scaled time.
        private static void RunCoroutines(bool endOfFrame)
        {
            const double epsilon = 1e-6;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                bool later = co.m_Frame < Time.frameCount;
                bool resume = endOfFrame
                    ? co.m_Wait == Coroutine.Wait.EndOfFrame
                    : (co.m_Wait == Coroutine.Wait.NextFrame && later)
                      || (co.m_Wait == Coroutine.Wait.Seconds && later && Time.s_Time + epsilon >= co.m_Until);
                if (resume)
                {
                    Step(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- scenes ----

        internal static string SceneName(int handle)
        {
            int index;
            return s_SceneIndex.TryGetValue(handle, out index) ? Scenes[index].Key : null;
        }

        internal static int SceneIndex(int handle)
        {
            int index;
            return s_SceneIndex.TryGetValue(handle, out index) ? index : -1;
        }

        internal static int SceneIndexOf(string name)
        {
            return Scenes.FindIndex(s => s.Key == name);
        }

        internal static void RequestLoad(int index, string what)
        {
            if (index < 0 || index >= Scenes.Count)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_PendingLoad = index;
        }

        // The old scene's objects go (not DontDestroyOnLoad ones), the new one is built, then its
        // active objects wake in creation order and activeSceneChanged fires.
        internal static void LoadNow(int index)
        {
            Scene previous = new Scene(ActiveScene);
            foreach (GameObject go in Objects)
            {
                if (ReferenceEquals(go.m_Transform.m_Parent, null) && go.m_SceneHandle != DontDestroyScene && go.m_SceneHandle != PrefabScene)
                {
                    s_Destroy.Add(go);
                }
            }
            DestroyPending();
            ActiveScene = ++s_NextScene;
            s_SceneIndex[ActiveScene] = index;
            int first = Objects.Count;
            Building = true;
            Scenes[index].Value();
            Building = false;
            foreach (GameObject go in Objects.GetRange(first, Objects.Count - first))
            {
                WakeObject(go);
            }
            SceneManager.RaiseActiveSceneChanged(previous, new Scene(ActiveScene));
        }

        // ---- the frame ----

        internal static void AtEndOfFrame(Action action)
        {
            s_EndOfFrame.Add(action);
        }

        internal static void RequestQuit()
        {
            if (InFrame)
            {
                s_QuitRequested = true;
            }
            else
            {
                Quit();
            }
        }

        private static void Quit()
        {
            Quitting = true;
            foreach (GameObject go in SceneObjects())
            {
                SendToObject(go, "OnApplicationQuit");
            }
        }

        internal static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            InFrame = true;
            Time.frameCount++;
            // Every frame lasts a fixed 1/60 s of game time scaled by timeScale, and a fixed 1/60
            // s of unscaled time, unlike Unity, where deltaTime is the measured time since the
            // last frame; e.g. timeScale 0.5 gives deltaTime 0.5 / 60 = 0.00833.
            Time.deltaTime = Time.timeScale / 60f;
            Time.s_Time += Time.deltaTime;
            Time.s_UnscaledTime += 1.0 / 60.0;
            Input.BeginFrame();
            RunStarts();

            float frameDelta = Time.deltaTime;
            s_FixedTime += frameDelta;
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = frameDelta;

            MouseMessages();
            RunStarts();
            // Animators advance before Update here, unlike Unity, where the animation update comes
            // after Update and after the coroutines that resume on yield null.
            foreach (GameObject go in SceneObjects())
            {
                Animator animator = go.GetComponent<Animator>();
                if (animator != null && animator.enabled && go.activeInHierarchy)
                {
                    animator.Tick(Time.deltaTime);
                }
            }
            // Only FixedUpdate and Update are broadcast and no LateUpdate is sent, unlike Unity,
            // which calls LateUpdate after Update and the animation update.
            Broadcast("Update");
            RunCoroutines(false);
            Context.Run();

            RunCoroutines(true);
            foreach (Action action in s_EndOfFrame)
            {
                action();
            }
            s_EndOfFrame.Clear();
            DestroyPending();
            if (s_PendingLoad >= 0)
            {
                int index = s_PendingLoad;
                s_PendingLoad = -1;
                LoadNow(index);
                DestroyPending();
            }
            if (s_QuitRequested)
            {
                Quit();
            }
            Input.EndFrame();
            InFrame = false;
        }

        // OnMouseEnter/OnMouseExit for the collider under the mouse (its rigidbody's object where
        // it has one).
        private static void MouseMessages()
        {
            GameObject over = null;
            Camera camera = Camera.main;
            RaycastHit hit;
            if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                Rigidbody body = hit.collider.attachedRigidbody;
                over = body != null ? body.gameObject : hit.collider.gameObject;
            }
            // While the pointer stays over the same object this method sends nothing, where Unity
            // calls OnMouseOver on it every frame.
            if (ReferenceEquals(over, s_MouseOver))
            {
                return;
            }
            GameObject old = s_MouseOver;
            s_MouseOver = over;
            if (old != null)
            {
                SendToObject(old, "OnMouseExit");
            }
            if (over != null)
            {
                SendToObject(over, "OnMouseEnter");
            }
        }
    }

    // Runs `await` continuations posted to the main thread in the frame loop.
    internal sealed class FrameContext : SynchronizationContext
    {
        private readonly Queue<KeyValuePair<SendOrPostCallback, object>> m_Queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (m_Queue)
            {
                m_Queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        internal void Run()
        {
            KeyValuePair<SendOrPostCallback, object>[] work;
            lock (m_Queue)
            {
                work = m_Queue.ToArray();
                m_Queue.Clear();
            }
            foreach (KeyValuePair<SendOrPostCallback, object> item in work)
            {
                try
                {
                    item.Key(item.Value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
