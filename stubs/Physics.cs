// Plain stand-in for the Unity engine, written from what src/ calls; no engine code is in it.
// 2D bodies and boxes: no gravity and no collisions, only trigger overlaps (Host) and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool simulated { get; set; } = true;
    }

    public abstract class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal Vector2 Center => transform.position;

        internal Vector2 HalfSize
        {
            get
            {
                Vector3 scale = transform.LossyScale();
                return new Vector2(size.x * Math.Abs(scale.x) / 2, size.y * Math.Abs(scale.y) / 2);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => !(hit.collider is null);
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>();
        private int _mask;

        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { _mask = mask };

        /// <summary>
        /// The host names its layers here: a name not seen before gets the next free layer.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!_layers.TryGetValue(layerName, out int layer))
            {
                _layers[layerName] = layer = _layers.Count + 8;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames) =>
            layerNames.Where(_layers.ContainsKey).Aggregate(0, (mask, n) => mask | 1 << _layers[n]);
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest box on a layer in the mask that the ray meets within the distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Host.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 center = box.Center;
                Vector2 half = box.HalfSize;
                float near = 0f;
                float far = distance;
                if (Slab(origin.x, direction.x, center.x, half.x, ref near, ref far)
                    && Slab(origin.y, direction.y, center.y, half.y, ref near, ref far)
                    && (hit.collider is null || near < hit.distance))
                {
                    hit = new RaycastHit2D { collider = box, distance = near };
                }
            }
            return hit;
        }

        private static bool Slab(float origin, float direction, float center, float half, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f) return Math.Abs(origin - center) <= half;
            float t1 = (center - half - origin) / direction;
            float t2 = (center + half - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
