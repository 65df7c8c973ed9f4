// Stands in for UnityEngine's physics (Collider, BoxCollider, Rigidbody, Collision, Physics). Physics is not
// rebuilt: nothing falls or collides. A Rigidbody holds its values; OverlapSphere treats each live,
// enabled collider on an active object as the point of its transform (sizes are not modelled).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static readonly List<Collider> sAll = new List<Collider>();

        public Collider()
        {
            enabled = true;
            sAll.Add(this);
        }

        public bool enabled { get; set; }

        internal static List<Collider> Live()
        {
            sAll.RemoveAll(c => c == null);
            return sAll;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Rigidbody() { useGravity = true; }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; }

        // Torque only sets the spin here; nothing integrates it.
        public void AddTorque(Vector3 torque) { angularVelocity += torque; }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> hit = new List<Collider>();
            foreach (Collider c in Collider.Live())
            {
                if (c.enabled && c.gameObject.activeInHierarchy && Vector3.Distance(c.transform.position, position) <= radius) hit.Add(c);
            }
            return hit.ToArray();
        }
    }
}
