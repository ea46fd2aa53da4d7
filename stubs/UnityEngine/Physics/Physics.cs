// Stand-in for the Unity engine: 3D physics as far as used (box colliders hit by Physics.Raycast, Rigidbody moved by velocity).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public Rigidbody() { Physics.Hook(); }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public struct ParticleCollisionEvent { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.fixedTick += dt =>
            {
                foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                {
                    if (rb.isKinematic) continue;
                    if (rb.useGravity) rb.velocity += gravity * dt;
                    // Bodies move straight through colliders here, with no contact or collision
                    // response, which Unity's physics would apply.
                    rb.transform.position += rb.velocity * dt;
                }
            };
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        // Boxes are tested as axis-aligned boxes (world centre, size scaled by lossyScale); the nearest hit wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 c = box.transform.TransformPoint(box.center), s = Vector3.Scale(box.size, box.transform.lossyScale);
                // Unity's raycasts miss a collider that the ray starts inside, but near starts at
                // 0 here, so an origin inside a box counts as a hit at the origin itself.
                float near = 0, far = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(s[i]) / 2, hi = c[i] + Math.Abs(s[i]) / 2;
                    if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
                    if (t1 > near) near = t1;
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(near) };
            }
            return hitInfo.collider != null;
        }
    }
}
