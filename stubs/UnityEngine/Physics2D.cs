// Stand-in for Unity: 2D physics with box colliders (bodies moved by velocity, trigger and collision messages, Linecast) and layer names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layers, layerName);
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored[layer1, layer2] = ignored[layer2, layer1] = true;

        static IEnumerable<Collider2D> Colliders(List<GameObject> live) => live.SelectMany(g => g.components.OfType<Collider2D>());

        internal static void Step(List<GameObject> live)
        {
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                // Moves by velocity only: no gravity, and solid boxes pass through each other,
                // where Unity's dynamic bodies fall and are pushed apart.
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.fixedDeltaTime;
                if (body.target is Vector2 p) body.transform.position = new Vector3(p.x, p.y, body.transform.position.z);
                body.target = null;
            }
            var cols = Colliders(live).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any two overlapping boxes count, with or without a Rigidbody2D; Unity reports
            // contacts only when at least one has a body.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (!ignored[cols[i].gameObject.layer, cols[j].gameObject.layer] && Overlap(cols[i], cols[j])) now.Add((cols[i], cols[j]));
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                // Collisions get only Enter here; Unity also sends OnCollisionStay2D and
                // OnCollisionExit2D.
                if (!contacts.Contains((a, b))) Both(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", !trigger);
                if (trigger) Both(a, b, "OnTriggerStay2D", false);
            }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) Both(a, b, "OnTriggerExit2D", false);
            contacts = now;
        }

        static bool Overlap(Collider2D a, Collider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2
            && Math.Abs(a.transform.position.y - b.transform.position.y) < (a.size.y + b.size.y) / 2;

        static void Both(Collider2D a, Collider2D b, string message, bool collision)
        {
            if (a.gameObject.inScene) Engine.Send(a.gameObject, message, collision ? new Collision2D { collider = b } : b);
            if (b.gameObject.inScene) Engine.Send(b.gameObject, message, collision ? new Collision2D { collider = a } : a);
        }

        // The collider on a layer in the mask that the segment meets nearest its start.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = 2;
            foreach (var c in Colliders(Engine.Live()))
            {
                float t0 = 0, t1 = 1;
                if ((layerMask & 1 << c.gameObject.layer) != 0
                    && Clip(start.x, end.x - start.x, c.transform.position.x, c.size.x / 2, ref t0, ref t1)
                    && Clip(start.y, end.y - start.y, c.transform.position.y, c.size.y / 2, ref t0, ref t1)
                    && t0 < nearest)
                {
                    nearest = t0;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Clip(float start, float delta, float center, float half, ref float t0, ref float t1)
        {
            if (Math.Abs(delta) < 1e-6f) return Math.Abs(start - center) <= half;
            float a = (center - half - start) / delta, b = (center + half - start) / delta;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }
}
