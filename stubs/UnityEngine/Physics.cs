// Stand-in for the Unity engine (UnityEngine.dll): 2D physics holders.
// Rigidbody2D moves its transform by its velocity each fixed step; nothing collides by itself: a contact is
// delivered by Physics2D.Contact (the host's "hit"/"trigger", or a test), which sends the messages to both sides.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        /// <summary>
        /// This flag is independent of bodyType in this stub, so setting it leaves bodyType as it
        /// was; in Unity, setting isKinematic switches bodyType to Kinematic or back to Dynamic.
        /// </summary>
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
            => velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        /// <summary>
        /// Moves the transform at once, while Unity's MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
        internal void Simulate(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            if (!isKinematic && bodyType == RigidbodyType2D.Dynamic) velocity += Physics2D.gravity * gravityScale * dt;
            // Damps by 1 - drag*dt, clamped at zero, whereas Unity's 2D physics divides velocity
            // by 1 + drag*dt; angularVelocity is never applied here, so bodies do not spin.
            if (drag > 0) velocity *= Mathf.Clamp01(1f - drag * dt);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.Scale(size, transform.lossyScale));
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Sized from the x scale alone; Unity uses the larger of the absolute x and y scales.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.one * radius * 2f * transform.lossyScale.x);
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public int pathCount = 1;
        /// <summary>
        /// Ignores index and keeps a single point list, unlike Unity, which sets the path at that
        /// index.
        /// </summary>
        public void SetPath(int index, Vector2[] path) { points = path; }
    }
    public class EdgeCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
        public Collider2D collider, otherCollider;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public int contactCount => contacts.Length;
        public ContactPoint2D GetContact(int i) => contacts[i];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance, fraction;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public enum ContactPhase { Enter, Stay, Exit }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;
        /// <summary>The nearest enabled collider (its bounds box) in layerMask that the ray enters within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -5)
        {
            Vector3 o = origin, d = direction.normalized;
            var best = default(RaycastHit2D);
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0 || c.isTrigger && !queriesHitTriggers) continue;
                Bounds b = c.bounds;
                float tin = 0f, tout = distance;
                Vector2 n = -(Vector2)d;
                for (int i = 0; i < 2 && tin <= tout; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-6f) { if (o[i] < b.min[i] || o[i] > b.max[i]) tin = float.MaxValue; continue; }
                    float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tin) { tin = t1; n = i == 0 ? new Vector2(-Mathf.Sign(d.x), 0) : new Vector2(0, -Mathf.Sign(d.y)); }
                    tout = Mathf.Min(tout, t2);
                }
                if (tin > tout || best.collider != null && tin >= best.distance) continue;
                best = new RaycastHit2D { collider = c, point = origin + (Vector2)d * tin, normal = n, distance = tin, fraction = tin / distance };
            }
            return best;
        }
        /// <summary>
        /// Does nothing here, unlike Unity, which sets whether the two layers collide.
        /// </summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }

        /// <summary>
        /// Host/test: one contact between a and b, as the physics engine would report it: OnCollision*2D (or, when
        /// trigger, OnTrigger*2D) goes to both objects, and to their rigidbodies' objects where those differ.
        /// point and normal are seen from a (the normal points from b towards a). False when either side has no
        /// enabled collider on an active object.
        /// </summary>
        public static bool Contact(GameObject a, GameObject b, Vector2 point, Vector2 normal, bool trigger, ContactPhase phase = ContactPhase.Enter)
        {
            var ca = ColliderOf(a); var cb = ColliderOf(b);
            if (ca == null || cb == null) return false;
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Vector2 va = ca.attachedRigidbody?.velocity ?? Vector2.zero, vb = cb.attachedRigidbody?.velocity ?? Vector2.zero;
            object argA = trigger ? (object)cb : new Collision2D
            {
                collider = cb, otherCollider = ca, gameObject = b, relativeVelocity = vb - va,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = cb, otherCollider = ca } }
            };
            object argB = trigger ? (object)ca : new Collision2D
            {
                collider = ca, otherCollider = cb, gameObject = a, relativeVelocity = va - vb,
                contacts = new[] { new ContactPoint2D { point = point, normal = -normal, collider = ca, otherCollider = cb } }
            };
            Deliver(ca, msg, argA);
            Deliver(cb, msg, argB);
            return true;
        }

        static Collider2D ColliderOf(GameObject go)
            => go != null && go.activeInHierarchy ? go.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled) : null;

        static void Deliver(Collider2D c, string msg, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb.m_awoken && !mb.m_destroyed && go.activeInHierarchy) Engine.Send(mb, msg, new[] { arg });
        }
    }

    public struct LayerMask
    {
        public int value;
        static readonly string[] s_names = new string[32];
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Host: names a physics layer (the project's layer settings).</summary>
        public static void SetName(int layer, string name) => s_names[layer] = name;
        /// <summary>
        /// Only names given through SetName are known, plus Default; Unity also knows its other
        /// built-in layers, such as Ignore Raycast.
        /// </summary>
        public static int NameToLayer(string name)
        {
            for (int i = 0; i < 32; i++) if (s_names[i] == name) return i;
            return name == "Default" ? 0 : -1;
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_names[layer] ?? (layer == 0 ? "Default" : "") : "";
        public static int GetMask(params string[] names) => names.Aggregate(0, (m, n) => NameToLayer(n) >= 0 ? m | 1 << NameToLayer(n) : m);
    }
}
