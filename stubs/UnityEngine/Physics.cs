// Stand-in for the Unity engine: colliders, rays and Physics.Raycast. No physics is simulated:
// a raycast hits what the host named with EngineHost.SetRaycastHit, if that collider can be hit.
namespace UnityEngine
{
    // The hit does not depend on the ray (see Physics.Raycast), so a ray carries nothing.
    public struct Ray { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        // No shapes are held: the bounds are the object's position.
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public static class Physics
    {
        internal static Collider hitCollider;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            Collider c = hitCollider;
            bool hit = c != null && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.isAsset && (layerMask & (1 << c.gameObject.layer)) != 0;
            hitInfo = hit ? new RaycastHit { collider = c } : default;
            return hit;
        }
    }
}
