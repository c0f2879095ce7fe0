// Stand-in for the Unity engine: rays, planes and ray casts against the scene's colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        internal readonly Vector3 origin;
        internal readonly Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        readonly Vector3 normal;
        readonly float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Dot(normal, inPoint);
        }

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        /// <summary>False when the ray runs parallel to the plane or points away from it.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Dot(ray.direction, normal);
            if (MathF.Abs(along) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = (-Dot(ray.origin, normal) - distance) / along;
            return enter > 0f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            bool found = false;
            // Sphere colliders are tested as boxes here, so a ray through a box corner counts as a
            // hit where Unity's sphere would be missed.
            foreach (Collider collider in Host.ActiveColliders())
            {
                if (Enters(ray, collider, out float distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), transform = collider.transform };
                    found = true;
                }
            }
            return found;
        }

        // Slab test: a ray that starts inside the box does not enter it.
        static bool Enters(Ray ray, Collider collider, out float distance)
        {
            Vector3 low = collider.worldCenter - collider.extents;
            Vector3 high = collider.worldCenter + collider.extents;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { low.x, low.y, low.z };
            float[] max = { high.x, high.y, high.z };
            foreach (int axis in Enumerable.Range(0, 3))
            {
                if (MathF.Abs(direction[axis]) < 1e-9f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float first = (min[axis] - origin[axis]) / direction[axis];
                float second = (max[axis] - origin[axis]) / direction[axis];
                near = MathF.Max(near, MathF.Min(first, second));
                far = MathF.Min(far, MathF.Max(first, second));
            }
            distance = near;
            return near <= far && near > 0f;
        }
    }
}
