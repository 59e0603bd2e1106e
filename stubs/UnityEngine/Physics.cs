// Stand-in for the Unity engine's physics: a plain one, not PhysX. Rigidbody integrates force, torque,
// velocity and drag in the fixed step; Box and Sphere colliders are world boxes and spheres; Raycast finds
// the nearest hit; overlapping colliders, one of them a trigger, get OnTriggerEnter and then OnTriggerStay.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force
    }

    public enum QueryTriggerInteraction
    {
        Ignore
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>The layer's index, or -1 for a name that no layer has.</summary>
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
    }

    public struct RaycastHit
    {
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        /// <summary>In radians per second about each world axis.</summary>
        public Vector3 angularVelocity;
        Vector3 force, torque;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddRelativeForce(Vector3 relativeForce, ForceMode mode = ForceMode.Force) => force += rotation * relativeForce;

        /// <summary>The body's inertia is taken as its mass about every axis.</summary>
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => torque += new Vector3(x, y, z);

        internal void Integrate(float dt)
        {
            // No gravity is added here, so a body moves only from forces, torques and the velocity
            // set on it, unlike Unity, whose Rigidbody applies gravity by default.
            velocity = (velocity + force / mass * dt) * Mathf.Clamp01(1 - drag * dt);
            angularVelocity = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1 - angularDrag * dt);
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        /// <summary>The distance along a normalised ray to where it enters the collider; a ray that starts
        /// inside does not hit.</summary>
        internal abstract bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal);

        internal abstract Vector3 ClosestPoint(Vector3 point);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 worldCenter => transform.TransformPoint(center);

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 offset = origin - worldCenter;
            float b = Vector3.Dot(offset, direction);
            float c = offset.sqrMagnitude - worldRadius * worldRadius;
            float discriminant = b * b - c;
            distance = -b - (float)Math.Sqrt(Math.Max(discriminant, 0));
            normal = (origin + direction * distance - worldCenter).normalized;
            return c > 0 && discriminant >= 0 && distance >= 0;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 offset = point - worldCenter;
            return offset.magnitude <= worldRadius ? point : worldCenter + offset.normalized * worldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>A world point in the box's own units, measured from its centre.</summary>
        Vector3 ToBox(Vector3 point) => transform.InverseTransformPoint(point) - center;

        internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 o = ToBox(origin);
            Vector3 d = ToBox(origin + direction) - ToBox(origin);
            float[] start = { o.x, o.y, o.z }, step = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 localNormal = Vector3.zero;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= Math.Abs(start[i]) <= half[i];
                if (Math.Abs(step[i]) < 1e-9f)
                {
                    if (Math.Abs(start[i]) > half[i])
                        far = float.NegativeInfinity;
                    continue;
                }
                float t1 = (-half[i] - start[i]) / step[i], t2 = (half[i] - start[i]) / step[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    float sign = step[i] > 0 ? -1 : 1;
                    localNormal = new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            normal = transform.rotation * localNormal;
            return !inside && near <= far && near >= 0;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 p = ToBox(point);
            Vector3 clamped = new Vector3(Mathf.Clamp(p.x, -size.x / 2, size.x / 2), Mathf.Clamp(p.y, -size.y / 2, size.y / 2), Mathf.Clamp(p.z, -size.z / 2, size.z / 2));
            return transform.TransformPoint(clamped + center);
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 d = direction.normalized;
            foreach (Collider c in EngineHost.ActiveComponents<Collider>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && !c.isTrigger
                    && c.Raycast(origin, d, out float distance, out Vector3 normal) && distance <= hitInfo.distance)
                    hitInfo = new RaycastHit { normal = normal, distance = distance, collider = c };
            return hitInfo.collider != null;
        }

        /// <summary>Moves the bodies, then sends the trigger messages. As in Unity, a pair needs a Rigidbody on one
        /// side; colliders under one root don't touch.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in EngineHost.ActiveComponents<Rigidbody>())
                body.Integrate(dt);
            Collider[] all = EngineHost.ActiveComponents<Collider>();
            bool[] hasBody = Array.ConvertAll(all, c => c.gameObject.GetComponentInParent<Rigidbody>() != null);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && (hasBody[i] || hasBody[j])
                        && all[i].transform.root != all[j].transform.root && Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
            // Pairs that stopped overlapping are dropped when touching is replaced and get no
            // OnTriggerExit, unlike Unity, which sends OnTriggerExit when a trigger pair
            // separates.
            foreach ((Collider a, Collider b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                EngineHost.SendToObject(a.gameObject, message, b);
                EngineHost.SendToObject(b.gameObject, message, a);
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sphere = a as SphereCollider ?? b as SphereCollider;
            // A pair can overlap only if it has at least one SphereCollider, so two BoxColliders
            // never touch in this stub, unlike Unity, which reports overlapping boxes too.
            if (sphere == null)
                return false;
            Collider other = ReferenceEquals(sphere, a) ? b : a;
            return (other.ClosestPoint(sphere.worldCenter) - sphere.worldCenter).magnitude <= sphere.worldRadius;
        }
    }
}
