// Stand-in for the game engine's physics: no simulation; colliders are axis-aligned boxes that give
// trigger messages and answer raycasts, and a Rigidbody keeps its velocity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // Box in the collider's own space, before the transform's position and scale.
        internal virtual Bounds LocalBox
        {
            get { return new Bounds(Vector3.zero, Vector3.one); }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 scale = transform.lossyScale;
                // Rotation is left out: the box keeps its local size times the absolute scale,
                // unlike Unity, whose bounds enclose the rotated collider.
                Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBox
        {
            get { return new Bounds(center, size); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Bounds LocalBox
        {
            // The capsule always stands along y here, while Unity's capsule can be set to lie
            // along x or z.
            get { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        // A force over one fixed step, mass 1.
        public void AddForce(Vector3 force)
        {
            // isKinematic is not checked, so a kinematic body still gains velocity, unlike Unity,
            // where forces do not move a kinematic body.
            velocity += force * Time.fixedDeltaTime;
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(transform.rotation * force);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        // The nearest collider the ray meets within maxDistance; a collider holding the start is left out.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin))
                {
                    continue;
                }
                float near = 0f;
                float far = maxDistance;
                Vector3 normal = Vector3.zero;
                if (Slab(origin.x, dir.x, b.min.x, b.max.x, Vector3.right, ref near, ref far, ref normal)
                    && Slab(origin.y, dir.y, b.min.y, b.max.y, Vector3.up, ref near, ref far, ref normal)
                    && Slab(origin.z, dir.z, b.min.z, b.max.z, Vector3.forward, ref near, ref far, ref normal)
                    && (!found || near < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, collider = c };
                }
            }
            return found;
        }

        private static bool Slab(float start, float dir, float min, float max, Vector3 axis, ref float near, ref float far, ref Vector3 normal)
        {
            if (Mathf.Abs(dir) < 1e-8f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / dir;
            float t2 = (max - start) / dir;
            Vector3 faceNormal = dir > 0f ? axis * -1f : axis;
            if (t1 > t2)
            {
                float swap = t1;
                t1 = t2;
                t2 = swap;
            }
            if (t1 > near)
            {
                near = t1;
                normal = faceNormal;
            }
            far = Mathf.Min(far, t2);
            return near <= far;
        }

        private static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.Live)
                    {
                        all.Add(col);
                    }
                }
            }
            return all;
        }

        // Each fixed step: Enter for new overlaps with a trigger, Stay while they last, Exit when they end.
        internal static void StepTriggers()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    // No Rigidbody is needed for a pair to count, unlike Unity, which sends
                    // trigger messages only when at least one of the two has one.
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].bounds.Intersects(all[j].bounds))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in new List<(Collider, Collider)>(contacts))
            {
                if (!now.Contains((a, b)) && a.Live && b.Live)
                {
                    Notify(a, b, "OnTriggerExit");
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (a.Live && b.Live)
                {
                    Notify(a, b, contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        private static void Notify(Collider a, Collider b, string message)
        {
            Send(a.gameObject, message, b);
            Send(b.gameObject, message, a);
        }

        private static void Send(GameObject go, string message, Collider other)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && Engine.Alive(mb))
                {
                    Engine.Send(mb, message, other);
                }
            }
        }
    }
}
