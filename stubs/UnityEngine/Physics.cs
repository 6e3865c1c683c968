// Stand-in for UnityEngine.Physics (Unity engine): rays cast against the scene's box colliders, with layer masks.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    /// <summary>
    /// Only the collider and distance are filled in, while Unity's RaycastHit also gives point,
    /// normal and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    // A box of the given size around center, in the transform's space.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float half = size[axis] * 0.5f;
                if (Mathf.Abs(direction[axis]) < 1e-8f)
                {
                    if (Mathf.Abs(origin[axis]) > half)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half - origin[axis]) / direction[axis];
                float t2 = (half - origin[axis]) / direction[axis];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || far < 0)
            {
                return false;
            }
            // The parameter runs along the world direction of unit length, so it is the world distance.
            distance = Mathf.Max(near, 0);
            // A ray that starts inside the box hits it at distance 0 here, while Unity's Raycast
            // skips colliders that contain its origin.
            return true;
        }
    }

    public static class Physics
    {
        public static bool queriesHitBackfaces;

        /// <summary>
        /// Only box colliders are tested, and queriesHitBackfaces is never read; Unity's Raycast
        /// also hits other collider types.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (BoxCollider box in PlayerLoop.FindAll<BoxCollider>())
            {
                if (box.enabled && box.gameObject.activeInHierarchy && (layerMask & (1 << box.gameObject.layer)) != 0
                    && box.Intersect(ray, out float distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = box, distance = distance };
                }
            }
            return hit;
        }
    }
}
