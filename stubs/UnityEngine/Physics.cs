// Stand-in for Unity: rigidbodies with gravity, box colliders pushed out of still ones, triggers and the sphere query.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool alive { get { return enabled && this && gameObject.activeInHierarchy; } }

        /// <summary>
        /// Still: no Rigidbody on its object or above it.
        /// </summary>
        internal bool still
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return false;
                return true;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The world axis-aligned box around the rotated and scaled box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                var max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    var p = transform.TransformPoint(center + Vector3.Scale(size, corner));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            pairs.Clear();
        }

        internal static void Step()
        {
            var colliders = new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.enabled);
            // Bodies are pushed only out of colliders with no Rigidbody on or above them, so two
            // rigidbodies pass through each other and no OnCollision messages are sent, unlike
            // Unity.
            var walls = colliders.FindAll(c => !c.isTrigger && c.still);

            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic) continue;
                body.velocity += gravity * Time.fixedDeltaTime;
                body.position += body.velocity * Time.fixedDeltaTime;

                foreach (var own in body.gameObject.components)
                    if (own is Collider col && col.alive && !col.isTrigger)
                        foreach (var wall in walls) PushOut(body, col, wall);
            }

            var now = new HashSet<(Collider, Collider)>();
            // Any pair that includes a trigger counts here, even when neither object has a
            // Rigidbody, while Unity sends trigger messages only when one of the pair has one.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(colliders[i].bounds, colliders[j].bounds))
                        now.Add((colliders[i], colliders[j]));

            foreach (var pair in now)
                if (!pairs.Contains(pair)) Touch(pair, "OnTriggerEnter");
            foreach (var pair in pairs)
                if (!now.Contains(pair)) Touch(pair, "OnTriggerExit");
            pairs = now;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            Engine.Send(pair.a, message, pair.b);
            Engine.Send(pair.b, message, pair.a);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] || b.min[i] >= a.max[i]) return false;
            return true;
        }

        /// <summary>
        /// Moves the body out along the shallowest axis and stops its speed along it.
        /// </summary>
        static void PushOut(Rigidbody body, Collider col, Collider wall)
        {
            Bounds a = col.bounds, b = wall.bounds;
            if (!Overlap(a, b)) return;

            int axis = 0;
            float depth = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                var d = System.Math.Min(a.max[i], b.max[i]) - System.Math.Max(a.min[i], b.min[i]);
                if (d < depth)
                {
                    depth = d;
                    axis = i;
                    sign = a.center[i] < b.center[i] ? -1 : 1;
                }
            }

            var pos = body.position;
            pos[axis] += depth * sign;
            body.position = pos;
            var vel = body.velocity;
            vel[axis] = 0;
            body.velocity = vel;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results)
        {
            int count = 0;
            foreach (var col in Object.FindObjectsOfType<Collider>())
            {
                if (count >= results.Length) break;
                if (!col.enabled) continue;
                var b = col.bounds;
                // Distance is measured to the world axis-aligned box, so a rotated box can match a
                // sphere it does not touch, unlike Unity's test against the box itself.
                var closest = Vector3.Min(Vector3.Max(position, b.min), b.max);
                if ((closest - position).sqrMagnitude <= radius * radius) results[count++] = col;
            }
            return count;
        }
    }
}
