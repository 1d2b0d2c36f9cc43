// Stand-in for the engine's physics (Rigidbody, colliders, Collision, Physics): values kept, nothing simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate,
        Extrapolate
    }

    public sealed class Rigidbody : Component
    {
        [Engine.NotCopied] bool sleeping;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        public RigidbodyInterpolation interpolation;
        public bool detectCollisions = true;
        public float maxAngularVelocity = 7f;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 target)
        {
            transform.position = target;
        }

        public void MoveRotation(Quaternion target)
        {
            transform.rotation = target;
        }

        /// <summary>Forces go nowhere: nothing is simulated.</summary>
        public void AddForce(Vector3 force)
        {
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
        }

        public void Sleep()
        {
            sleeping = true;
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }
    }

    public sealed class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;
    }

    public class Collider : Component
    {
        bool enabledField = true;

        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public bool enabled
        {
            get { return enabledField; }
            set { enabledField = value; }
        }

        public PhysicMaterial material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    /// <summary>A contact as OnCollisionEnter receives it; the host makes one when it delivers a hit.</summary>
    public class Collision
    {
        public Collision(Collider other, Vector3 relativeVelocity)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            Vector3 at = other != null ? other.transform.position : Vector3.zero;
            contacts = new[] { new ContactPoint { point = at, normal = -relativeVelocity.normalized, otherCollider = other } };
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }
    }

    public static class Physics
    {
        static readonly HashSet<long> ignoredLayers = new HashSet<long>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static long Pair(int a, int b)
        {
            return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        }

        /// <summary>Kept in a table the host may read when it decides which contacts to deliver.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
                ignoredLayers.Add(Pair(layer1, layer2));
            else
                ignoredLayers.Remove(Pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayers.Contains(Pair(layer1, layer2));
        }
    }
}
