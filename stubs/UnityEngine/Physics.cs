// Stand-in for the Unity engine: colliders, rays and Physics.Raycast. No physics is simulated:
// a raycast hits what the host named with EngineHost.SetRaycastHit, if that collider can be hit.
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        protected Bounds WorldBounds(Vector3[] local)
        {
            if (local.Length == 0) return new Bounds(transform.position, Vector3.zero);
            Bounds b = new Bounds(transform.TransformPoint(local[0]), Vector3.zero);
            foreach (Vector3 v in local) b.Encapsulate(transform.TransformPoint(v));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 e = size * 0.5f;
                return WorldBounds(Enumerable.Range(0, 8).Select(i =>
                    center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)).ToArray());
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds => sharedMesh == null ? base.bounds : WorldBounds(sharedMesh.vertices);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static Collider hitCollider;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Collider c = hitCollider;
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || c.gameObject.isAsset || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
            Vector3 p = c.bounds.center;
            float d = Vector3.Distance(ray.origin, p);
            if (d > maxDistance) return false;
            hitInfo = new RaycastHit { collider = c, point = p, normal = -ray.direction, distance = d };
            return true;
        }
    }
}
