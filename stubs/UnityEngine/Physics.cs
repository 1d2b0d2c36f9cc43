// Stand-in for the engine's physics (Rigidbody, colliders, Physics): values kept, nothing simulated.
using System.Collections.Generic;

namespace UnityEngine
{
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
        public RigidbodyInterpolation interpolation;

        /// <summary>Only marked: there is no simulation to rest.</summary>
        public void Sleep()
        {
            sleeping = true;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }
    }

    public sealed class PhysicMaterial : Object
    {
    }

    /// <summary>A collider; contacts are not found here but delivered by the host.</summary>
    public class Collider : Component
    {
        bool enabledField = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return enabledField; }
            set { enabledField = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        static readonly HashSet<long> ignoredLayers = new HashSet<long>();

        static long Pair(int a, int b)
        {
            return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        }

        /// <summary>Kept in a table the host may read when it decides which contacts to deliver.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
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
