// Stand-in for Unity: physics with sphere colliders only.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, this collider has no enabled flag, so every collider on an active object
    /// takes part in Raycast and OverlapSphere.
    /// </summary>
    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest sphere on a layer of layerMask, a bit mask of layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
            {
                if ((layerMask & (1 << sphere.gameObject.layer)) == 0)
                    continue;
                Vector3 toCentre = sphere.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float missSquared = toCentre.sqrMagnitude - along * along;
                if (missSquared > sphere.radius * sphere.radius)
                    continue;
                float distance = along - Mathf.Sqrt(sphere.radius * sphere.radius - missSquared);
                if (distance >= 0f && distance <= hitInfo.distance)
                    hitInfo = new RaycastHit { collider = sphere, distance = distance };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Object.FindObjectsOfType<SphereCollider>().Where(s => Vector3.Distance(s.transform.position, position) <= radius + s.radius).ToArray<Collider>();
    }
}
