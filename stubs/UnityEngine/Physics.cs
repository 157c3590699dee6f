// Stand-in for Unity's cameras and physics: perspective rays, raycasts against box colliders (rotation
// ignored), Rigidbody motion without gravity, and the collision messages of particle systems.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider?.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        static float Aspect { get { return (float)Screen.width / Screen.height; } }
        float Tan { get { return (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public static Camera main
        {
            get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((p.x / Screen.width * 2 - 1) * Tan * Aspect, (p.y / Screen.height * 2 - 1) * Tan, 1);
            // The ray starts at the camera's own position, unlike Unity, where it starts on the
            // near clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (local.z * Tan * Aspect) + 1) / 2 * Screen.width, (local.y / (local.z * Tan) + 1) / 2 * Screen.height, local.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Distance along the ray to the world box, or -1 when the ray misses it or starts inside it.</summary>
        internal float Hit(Ray ray)
        {
            var s = transform.lossyScale;
            var c = transform.position + Vector3.Scale(s, center);
            var h = Vector3.Scale(new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)), size) / 2;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z }, e = { h.x, h.y, h.z };
            if (o.Select((v, i) => System.Math.Abs(v) <= e[i]).All(x => x)) return -1;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-9f) { if (System.Math.Abs(o[i]) > e[i]) return -1; continue; }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest hit on an object whose layer is in layerMask.</summary>
        static RaycastHit Nearest(Ray ray, float maxDistance, int layerMask)
        {
            return All(ray, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
        }

        static IEnumerable<RaycastHit> All(Ray ray, float maxDistance, int layerMask)
        {
            // Only BoxColliders are tested, unlike Unity, whose raycasts hit every collider type.
            foreach (var g in Engine.objects.ToList())
                if (g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                    foreach (var b in g.components.OfType<BoxCollider>())
                        if (b.enabled && !b.destroyed && b.Hit(ray) is float t && t >= 0 && t <= maxDistance)
                            yield return new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = b };
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = Nearest(ray, maxDistance, layerMask);
            return hit.collider != null;
        }

        internal static void Step()
        {
            foreach (var g in Engine.objects.Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList())
                {
                    if (c is Rigidbody rb && !rb.destroyed) g.transform.position += rb.velocity * Time.deltaTime;
                    if (!(c is ParticleSystem ps) || !ps.isPlaying || ps.destroyed || !g.activeInHierarchy) continue;
                    var body = ps.GetComponentInParent<Rigidbody>();
                    var dir = body != null && body.velocity.sqrMagnitude > 0 ? body.velocity : ps.transform.forward;
                    var hit = Nearest(new Ray(ps.transform.position, dir), ps.collisionRange, -1);
                    if (hit.collider != null)
                        foreach (var script in g.components.OfType<MonoBehaviour>().ToList())
                            Engine.Send(script, "OnParticleCollision", hit.collider.gameObject);
                    ps.playTime += Time.deltaTime;
                    if (!ps.loop && ps.playTime >= ps.duration) ps.Stop();
                }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>One physics step of 0.02 s on a body of mass 1.</summary>
        public void AddForce(Vector3 force) { velocity += force * 0.02f; }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true, playOnAwake = true;
        public float duration = 1, collisionRange = 10;
        internal float playTime;
        public bool isPlaying { get; private set; }
        public void Play() { if (!isPlaying) playTime = 0; isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
