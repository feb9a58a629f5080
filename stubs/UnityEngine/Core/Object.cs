// Stand-in for Unity's engine core (Object, Instantiate, Destroy, finding objects): state only, no rendering.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private int m_Id = Interlocked.Increment(ref s_NextId);
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { m_Name = value; }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        // False once destroyed; a destroyed object then compares equal to null, as in Unity.
        internal bool IsAlive
        {
            get { return !m_Destroyed; }
        }

        public int GetInstanceID()
        {
            return m_Id;
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, o);
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null);
            bool rhsNull = ReferenceEquals(rhs, null);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return !lhs.IsAlive;
            }
            if (lhsNull)
            {
                return !rhs.IsAlive;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here: for a component, the `as` cast gives null and
            // reading transform throws. Unity clones the component's whole GameObject and returns
            // the matching component on the copy.
            Transform t = (original as GameObject).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.DontDestroyOnLoad(target);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindAll(typeof(T), false))
            {
                return (T)o;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // AddComponent adds the required component first (a RectTransform for UI).
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type constructor exists here. Unity's RequireComponent also takes two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public static class Resources
    {
        // Everything of the type, inactive objects and prefabs included.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T), true))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }
    }

    // Instantiate: copies a GameObject's whole hierarchy, names the copy "X(Clone)" and points
    // references inside the copy at the copy. Fields are copied as Unity serializes them: the
    // engine's own component state, and the scripts' public and [SerializeField] fields (lists,
    // arrays and [Serializable] classes deep, other objects by reference).
    internal static class Cloner
    {
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> pairs = new List<Component>();
            GameObject copy = CopyTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
            }

            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.WakeTree(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (source.transform is RectTransform)
            {
                copy.ReplaceTransform(new RectTransform());
            }
            copy.transform.CopyLocal(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!engineType && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
                    {
                        continue;
                    }
                    f.SetValue(copy, CloneValue(f.GetValue(source), map));
                }
            }
            if (source is Behaviour)
            {
                ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            // A delegate in a public or [SerializeField] field is copied by reference here. Unity
            // does not serialize delegates, so its copy keeps the field's initial value.
            if (value == null || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            object known;
            if (map.TryGetValue(value, out known))
            {
                return known;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = (Array)source.Clone();
                map[value] = copy;
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < source.Length; i++)
                    {
                        copy.SetValue(CloneValue(source.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (!list && !(type.IsSerializable && !IsFramework(type.Assembly)))
            {
                return value;
            }
            object clone = s_MemberwiseClone.Invoke(value, null);
            map[value] = clone;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(clone, CloneValue(f.GetValue(value), map));
                }
            }
            return clone;
        }

        private static bool IsFramework(Assembly assembly)
        {
            return assembly == typeof(object).Assembly;
        }
    }
}
