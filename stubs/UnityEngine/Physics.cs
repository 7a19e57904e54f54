// Stand-in for the Unity engine's physics: Collider, BoxCollider, CharacterController, Collision, Physics.Raycast,
// RaycastHit, LayerMask, Rigidbody and Rigidbody2D. Not Unity: nothing is simulated; rays are tested against the
// colliders' boxes, and trigger and collision messages come only from a host or test (see README, stubs/).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        bool _isTrigger;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }
    }

    public class BoxCollider : Collider
    {
        Vector3 _center = Vector3.zero;
        Vector3 _size = Vector3.one;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _size; } set { _size = value; } }
    }

    public class CharacterController : Collider
    {
    }

    public class Collision
    {
        readonly GameObject _gameObject;

        /// <summary>For hosts and tests: the collision a scene's physics would report with this object.</summary>
        public Collision(GameObject gameObject) { _gameObject = gameObject; }

        public GameObject gameObject { get { return _gameObject; } }
    }

    public struct LayerMask
    {
    }

    public struct RaycastHit
    {
        internal Collider _collider;

        public Collider collider { get { return _collider; } }
        public Vector3 normal { get; set; }
        public Vector3 point { get; set; }
        public Transform transform { get { return _collider != null ? _collider.transform : null; } }
    }

    public static class Physics
    {
        // Every layer but "Ignore Raycast" (layer 2), Unity's default for a ray without a mask.
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 origin = ray.GetPoint(0f);
            return Cast(origin, ray.GetPoint(1f) - origin, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, layerMask);
        }

        // Tests the ray against every enabled BoxCollider on an active object, as an axis-aligned box: the collider's
        // rotation is ignored. Triggers are hit too (Unity's default), a box the ray starts inside is not, and the
        // nearest hit wins.
        static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            if (direction == Vector3.zero) return false;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float distance;
                Vector3 normal;
                if (!Intersect(box, origin, dir, out distance, out normal) || distance > best) continue;
                best = distance;
                found = true;
                hitInfo = new RaycastHit { _collider = box, normal = normal, point = origin + dir * distance };
            }
            return found;
        }

        static bool Intersect(BoxCollider box, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 scale = box.transform.lossyScale;
            Vector3 c = box.transform.position + Mul(box.center, scale);
            Vector3 half = Mul(box.size, scale) * 0.5f;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
            float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tEnter) { tEnter = t1; enterAxis = i; }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            if (tEnter < 0f || enterAxis < 0) return false;
            distance = tEnter;
            float sign = d[enterAxis] > 0f ? -1f : 1f;
            normal = enterAxis == 0 ? new Vector3(sign, 0f, 0f) : enterAxis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            return true;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    }

    public enum ForceMode { Force = 0, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    // Not simulated: forces change velocity and angular velocity at once (mass 1, one 0.02 s physics step for
    // Force and Acceleration), nothing moves the body, and a kinematic body ignores forces, as in Unity.
    public class Rigidbody : Component
    {
        const float Step = 0.02f;
        Vector3 _velocity;
        Vector3 _angularVelocity;
        RigidbodyConstraints _constraints;
        bool _isKinematic;
        bool _useGravity = true;
        float _maxAngularVelocity = 7f;

        public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
        public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
        public RigidbodyConstraints constraints { get { return _constraints; } set { _constraints = value; } }
        public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }
        public bool useGravity { get { return _useGravity; } set { _useGravity = value; } }
        public float maxAngularVelocity { get { return _maxAngularVelocity; } set { _maxAngularVelocity = value; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        static Vector3 Change(Vector3 amount, ForceMode mode)
        {
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? amount * Step : amount;
        }

        public void AddForce(Vector3 force) { if (!_isKinematic) _velocity += Change(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }

        public void AddTorque(float x, float y, float z)
        {
            if (!_isKinematic) _angularVelocity += Change(new Vector3(x, y, z), ForceMode.Force);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            if (!_isKinematic) _angularVelocity += Change(transform.rotation * torque, mode);
        }

        // The push points away from the explosion and falls off linearly to nothing at its radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = distance > 0f ? away / distance : Vector3.up;
            AddForce(dir * (explosionForce * falloff));
        }
    }

    public class Rigidbody2D : Component
    {
    }
}
