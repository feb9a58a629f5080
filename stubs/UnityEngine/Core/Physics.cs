// Stand-in for Unity's engine core (physics): axis-aligned boxes for raycasts and collisions; no forces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // The direction is kept as given, unlike Unity, which normalizes it, so Raycast
            // distances and maxDistance are counted in multiples of this vector's length.
            this.direction = direction;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is set, unlike Unity's RaycastHit, which also gives the point, normal
        /// and distance of the hit.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }

        // The other side's rigidbody object where it has one, else its collider's.
        public GameObject gameObject
        {
            get
            {
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.gameObject : collider.gameObject;
            }
        }
    }

    public abstract class Collider : Component
    {
        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
                {
                    Rigidbody body = t.m_GameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract void GetBox(out Vector3 min, out Vector3 max);
    }

    // The box is centred on the object's world position; size is in world units.
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            // The box ignores rotation, localScale and any centre offset, unlike Unity, where a
            // BoxCollider's box is offset, scaled and turned with its transform.
            Vector3 c = transform.position;
            Vector3 half = size * 0.5f;
            min = c - half;
            max = c + half;
        }

        public override string Describe()
        {
            return "size=" + size;
        }
    }

    // State only: nothing moves it.
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }

        public override string Describe()
        {
            return "isKinematic=" + isKinematic + " useGravity=" + useGravity;
        }
    }

    public static class Physics
    {
        private static readonly bool[,] s_Ignore = new bool[32, 32];
        private static HashSet<long> s_Touching = new HashSet<long>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            s_Ignore[layer1, layer2] = ignore;
            s_Ignore[layer2, layer1] = ignore;
        }

        // The nearest box the ray enters (a ray starting inside a box does not hit it), skipping
        // layer 2 (Ignore Raycast).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if (c.gameObject.layer == 2)
                {
                    continue;
                }
                Vector3 min, max;
                c.GetBox(out min, out max);
                float distance;
                if (Enter(ray, min, max, out distance) && distance <= best)
                {
                    best = distance;
                    hit = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hit;
        }

        private static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0)
            {
                return false;
            }
            distance = (float)enter;
            return true;
        }

        // Colliders on active objects of the loaded scenes.
        internal static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components)
                    {
                        Collider collider = c as Collider;
                        if (!ReferenceEquals(collider, null))
                        {
                            found.Add(collider);
                        }
                    }
                }
            }
            return found;
        }

        // After each fixed step: bodies (a rigidbody with its colliders, or a collider without
        // one) whose boxes start to overlap, one side with a rigidbody, not on layers parted by
        // IgnoreLayerCollision, send OnCollisionEnter to both sides with the contact points (the
        // centres of the overlaps).
        internal static void Step()
        {
            List<Collider> colliders = Colliders();
            HashSet<long> touching = new HashSet<long>();
            Dictionary<long, List<ContactPoint>> enter = new Dictionary<long, List<ContactPoint>>();
            List<long> order = new List<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                Rigidbody bodyA = a.attachedRigidbody;
                Vector3 minA, maxA;
                a.GetBox(out minA, out maxA);
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider b = colliders[j];
                    Rigidbody bodyB = b.attachedRigidbody;
                    // isKinematic is never read, so kinematic bodies collide here too, whereas
                    // Unity sends no collision messages between two kinematic rigidbodies or
                    // between a kinematic one and a collider without a rigidbody.
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB) || s_Ignore[a.gameObject.layer, b.gameObject.layer])
                    {
                        continue;
                    }
                    Vector3 minB, maxB;
                    b.GetBox(out minB, out maxB);
                    Vector3 lo = new Vector3(Math.Max(minA.x, minB.x), Math.Max(minA.y, minB.y), Math.Max(minA.z, minB.z));
                    Vector3 hi = new Vector3(Math.Min(maxA.x, maxB.x), Math.Min(maxA.y, maxB.y), Math.Min(maxA.z, maxB.z));
                    if (lo.x >= hi.x || lo.y >= hi.y || lo.z >= hi.z)
                    {
                        continue;
                    }
                    int idA = bodyA != null ? bodyA.GetInstanceID() : a.GetInstanceID();
                    int idB = bodyB != null ? bodyB.GetInstanceID() : b.GetInstanceID();
                    bool swap = idA > idB;
                    long key = ((long)(swap ? idB : idA) << 32) | (uint)(swap ? idA : idB);
                    touching.Add(key);
                    if (!s_Touching.Contains(key))
                    {
                        List<ContactPoint> contacts;
                        if (!enter.TryGetValue(key, out contacts))
                        {
                            contacts = new List<ContactPoint>();
                            enter[key] = contacts;
                            order.Add(key);
                        }
                        Collider first = swap ? b : a, second = swap ? a : b;
                        contacts.Add(new ContactPoint { point = (lo + hi) * 0.5f, thisCollider = first, otherCollider = second });
                    }
                }
            }
            s_Touching = touching;
            foreach (long key in order)
            {
                List<ContactPoint> contacts = enter[key];
                // Only OnCollisionEnter is sent, unlike Unity, which also sends OnCollisionStay
                // while the bodies touch and OnCollisionExit when they part.
                Send(contacts, false);
                Send(contacts, true);
            }
        }

        // The collision as one side sees it.
        private static void Send(List<ContactPoint> pairs, bool otherSide)
        {
            ContactPoint[] contacts = new ContactPoint[pairs.Count];
            for (int i = 0; i < pairs.Count; i++)
            {
                ContactPoint p = pairs[i];
                contacts[i] = otherSide ? new ContactPoint { point = p.point, thisCollider = p.otherCollider, otherCollider = p.thisCollider } : p;
            }
            Collider self = contacts[0].thisCollider;
            Rigidbody body = self.attachedRigidbody;
            Collision collision = new Collision { collider = contacts[0].otherCollider, contacts = contacts };
            Engine.SendToObject(body != null ? body.gameObject : self.gameObject, "OnCollisionEnter", collision);
        }
    }
}
