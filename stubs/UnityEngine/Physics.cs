// Part of the Unity engine stand-in: rays, colliders and Physics.RaycastAll against box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 origin;
        internal Vector3 direction;

        /// <summary>
        /// This constructor and the fields are internal here, whereas Unity's Ray has a public
        /// constructor and public origin and direction properties.
        /// </summary>
        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform { get { return collider.transform; } }

        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// The Rigidbody on this object or the nearest parent.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
    }

    public class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>
        /// Every enabled box on an active object of the mask's layers that the ray enters within
        /// maxDistance (boxes holding the origin are not hit).
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Player.live)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    BoxCollider box = c as BoxCollider;
                    float distance;
                    // Only BoxCollider components are tested here, so any other collider type is
                    // never hit, whereas Unity's RaycastAll tests every enabled collider.
                    if (box != null && box.enabled && Enter(box, ray, out distance) && distance <= maxDistance)
                    {
                        RaycastHit hit = new RaycastHit();
                        hit.collider = box;
                        hit.distance = distance;
                        hit.point = ray.origin + ray.direction * distance;
                        hits.Add(hit);
                    }
                }
            }
            return hits.ToArray();
        }

        private static bool Enter(BoxCollider box, Ray ray, out float distance)
        {
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = box.center - box.size * 0.5f;
            Vector3 max = box.center + box.size * 0.5f;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] mins = { min.x, min.y, min.z };
            float[] maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i];
                float b = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }
}
