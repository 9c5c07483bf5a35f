// Stand-in of the game engine (UnityEngine), written for this project: bodies, colliders, ray casts
// and the overlap messages. Bodies move under velocity and gravity only; there is no collision
// response, so they pass through each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 inertiaTensor = Vector3.one;
        public int solverIterations = 6;
        public float sleepThreshold = 0.005f;
        public CollisionDetectionMode collisionDetectionMode;
        internal Vector3 angularVelocity;

        internal bool moving => !isKinematic && gameObject.active;

        /// <summary>The centre of its collider's bounds, in local space.</summary>
        public Vector3 centerOfMass => GetComponent<Collider>() is Collider c && c ? c.LocalBounds().center : Vector3.zero;

        // Mass is 1.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Force ? force * Time.deltaTime : force;

        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity, which also turns the body
        /// by the force's offset from its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);

        /// <summary>
        /// The torque is added straight to the angular velocity, with no division by the inertia
        /// tensor, unlike Unity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) =>
            angularVelocity += mode == ForceMode.Force ? torque * Time.deltaTime : torque;

        /// <summary>
        /// This stub sets the position at once, unlike Unity, which moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        /// <summary>Hits of the other colliders along a ray from the body's centre, lengthened by its half size.</summary>
        public RaycastHit[] SweepTestAll(Vector3 direction, float distance)
        {
            var own = GetComponent<Collider>();
            if (!own || direction.sqrMagnitude == 0) return new RaycastHit[0];
            var bounds = own.bounds;
            var half = Vector3.Dot(bounds.extents, new Vector3(Math.Abs(direction.x), Math.Abs(direction.y), Math.Abs(direction.z)).normalized);
            return Physics.Cast(new Ray(bounds.center, direction), distance + half, gameObject).ToArray();
        }

        internal void Step(float dt)
        {
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * 57.29578f, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Bounds LocalBounds() => new Bounds(Vector3.zero, Vector3.zero);

        /// <summary>The world-space box that holds the collider.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds();
                Vector3 min = Vector3.one * float.MaxValue, max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = local.center + Vector3.Scale(local.extents, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
                    var p = transform.TransformPoint(corner);
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal virtual bool Raycast(Ray ray, out float distance)
        {
            distance = 0;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBounds() => new Bounds(center, size);

        /// <summary>The ray against the oriented box, by its slabs in local space.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            var o = transform.InverseTransformVector(ray.origin - transform.position);
            var d = transform.InverseTransformVector(ray.direction);
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = 0, far = float.MaxValue;
            distance = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        public PhysicMaterial material;

        Mesh mesh => sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;

        internal override Bounds LocalBounds() => mesh?.bounds ?? base.LocalBounds();

        /// <summary>The ray against each triangle of the mesh, either side.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            distance = float.MaxValue;
            var m = mesh;
            if (m == null) return false;
            var v = m.vertices.Select(transform.TransformPoint).ToArray();
            for (int i = 0; i + 2 < m.triangles.Length; i += 3)
            {
                Vector3 a = v[m.triangles[i]], e1 = v[m.triangles[i + 1]] - a, e2 = v[m.triangles[i + 2]] - a;
                var p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-9f) continue;
                var s = ray.origin - a;
                float u = Vector3.Dot(s, p) / det;
                var q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
                if (u >= 0 && w >= 0 && u + w <= 1 && t >= 0) distance = Math.Min(distance, t);
            }
            return distance < float.MaxValue;
        }
    }

    public class PhysicMaterial : Object { }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;

        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> its = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = Cast(ray, float.MaxValue, null).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        internal static IEnumerable<Collider> Colliders() =>
            Host.Live().SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed);

        internal static IEnumerable<RaycastHit> Cast(Ray ray, float maxDistance, GameObject except)
        {
            foreach (var c in Colliders().ToArray())
            {
                if (c.gameObject != except && c.Raycast(ray, out var t) && t <= maxDistance)
                    yield return new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
            }
        }

        internal static void Reset() => its.Clear();

        /// <summary>Moves the bodies one step, then sends the trigger and collision messages of the overlaps.</summary>
        internal static void Step(float dt)
        {
            foreach (var body in Host.Live().SelectMany(o => o.components).OfType<Rigidbody>().Where(b => b.moving).ToArray()) body.Step(dt);
            var colliders = Colliders().ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
                    if (a.gameObject == b.gameObject || !(ra != null && ra.moving || rb != null && rb.moving)) continue;
                    // Overlap is judged by the world-space boxes around the two colliders, not by
                    // their shapes, and the single contact point is the middle of the boxes'
                    // overlap; Unity tests the shapes themselves and reports real contact points.
                    Bounds ba = a.bounds, bb = b.bounds;
                    Vector3 low = Vector3.Max(ba.min, bb.min), high = Vector3.Min(ba.max, bb.max);
                    if (low.x > high.x || low.y > high.y || low.z > high.z) continue;
                    touching.Add((a, b));
                    bool enter = !its.Contains((a, b));
                    // For triggers, only OnTriggerEnter is sent, once per new overlap. This stub
                    // never sends OnTriggerStay, OnTriggerExit or OnCollisionExit, unlike Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!enter) continue;
                        Host.Send(a.gameObject, "OnTriggerEnter", b);
                        Host.Send(b.gameObject, "OnTriggerEnter", a);
                        continue;
                    }
                    var relative = (ra?.velocity ?? Vector3.zero) - (rb?.velocity ?? Vector3.zero);
                    var contact = new[] { new ContactPoint { point = (low + high) * 0.5f } };
                    var onA = new Collision { gameObject = b.gameObject, relativeVelocity = relative, contacts = contact };
                    var onB = new Collision { gameObject = a.gameObject, relativeVelocity = -relative, contacts = contact };
                    if (enter)
                    {
                        Host.Send(a.gameObject, "OnCollisionEnter", onA);
                        Host.Send(b.gameObject, "OnCollisionEnter", onB);
                    }
                    Host.Send(a.gameObject, "OnCollisionStay", onA);
                    Host.Send(b.gameObject, "OnCollisionStay", onB);
                }
            }
            its = touching;
        }
    }
}
