// Stand-in for the engine's physics (Rigidbody, colliders, Physics): values kept, nothing simulated.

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
        /// <summary>Nothing is simulated, so no contacts are left out: the host delivers the ones it is told.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }
}
