// Stand-in for the Unity engine (UnityEngine.dll): rendering holders (nothing is drawn) and the Animator.
// Animator: Play/SetTrigger/SetBool/SetFloat/SetInteger record the state and parameters; every state lasts 1 s
// of play time at speed 1 (no clips, no events), so normalizedTime reaches 1 after a second.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { public int width = 16, height = 16; }
    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 16, 16);
        public float pixelsPerUnit = 100f;
        public Texture2D texture;
        public Vector2 pivot = new Vector2(8, 8);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; m_props = new Dictionary<string, object>(source.m_props); name = source.name; }
        Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string n, Color v) => m_props[n] = v;
        public void SetFloat(string n, float v) => m_props[n] = v;
        public void SetInt(string n, int v) => m_props[n] = v;
        public Color GetColor(string n) => m_props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public float GetFloat(string n) => m_props.TryGetValue(n, out var v) ? Convert.ToSingle(v) : 0f;
        public int GetInt(string n) => m_props.TryGetValue(n, out var v) ? Convert.ToInt32(v) : 0;
        /// <summary>
        /// Always true in this stub; Unity returns true only when the material's shader declares a
        /// property with that name.
        /// </summary>
        public bool HasProperty(string n) => true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
        public Material material
        {
            get { if (sharedMaterial != null && !m_ownMaterial) { sharedMaterial = new Material(sharedMaterial); m_ownMaterial = true; } return sharedMaterial; }
            set { sharedMaterial = value; m_ownMaterial = false; }
        }
        bool m_ownMaterial;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// Here this only reflects the enabled flag and the object's active state; Unity sets
        /// isVisible when any camera renders the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                var s = sprite != null ? sprite.bounds.size : Vector3.zero;
                return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float u = orthographicSize * 2f / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * u, (p.y - Screen.height / 2f) * u, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float u = orthographicSize * 2f / Screen.height;
            var d = w - transform.position;
            return new Vector3(d.x / u + Screen.width / 2f, d.y / u + Screen.height / 2f, d.z);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public int fullPathHash => Animator.StringToHash("Base Layer." + m_name);
        public int shortNameHash => Animator.StringToHash(m_name);
        public int nameHash => fullPathHash;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public float speed { get; internal set; }
        public bool loop => false;
        public bool IsName(string n) => n == m_name || n == "Base Layer." + m_name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        string m_state = "";
        float m_time;
        bool m_live;
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        /// <summary>Host/tests: the state now playing.</summary>
        public string CurrentState => m_state;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in name) h = (h ^ ch) * 16777619;
                int r = (int)h;
                s_names[r] = name;
                return r;
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (stateName.StartsWith("Base Layer.")) stateName = stateName.Substring(11);
            if (stateName != m_state) { m_state = stateName; m_time = 0; }
            if (!float.IsNegativeInfinity(normalizedTime)) m_time = normalizedTime;
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (stateNameHash == 0) { m_time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime; return; }
            Play(s_names.TryGetValue(stateNameHash, out var n) ? n : stateNameHash.ToString(), layer, normalizedTime);
        }
        /// <summary>
        /// The duration is ignored and the state switches at once; Unity blends into the new state
        /// over that duration.
        /// </summary>
        public void CrossFade(string stateName, float duration) => Play(stateName);
        public void StopPlayback() { }
        public void Rebind() { m_time = 0; }
        public void Update(float deltaTime) => Advance(deltaTime);
        public int GetLayerIndex(string layerName) => 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { m_name = m_state, normalizedTime = m_time, speed = speed };
        /// <summary>
        /// Always false here because states switch instantly; in Unity this is true while a
        /// crossfade or transition is running.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        public void SetTrigger(string n) => m_params[n] = true;
        public void ResetTrigger(string n) => m_params.Remove(n);
        public void SetBool(string n, bool v) => m_params[n] = v;
        public void SetFloat(string n, float v) => m_params[n] = v;
        public void SetInteger(string n, int v) => m_params[n] = v;
        public bool GetBool(string n) => m_params.TryGetValue(n, out var v) && v is bool b && b;
        public float GetFloat(string n) => m_params.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public int GetInteger(string n) => m_params.TryGetValue(n, out var v) && v is int i ? i : 0;

        internal void SetLive(bool live)
        {
            if (live && !m_live) m_time = 0;
            else if (!live && m_live) m_state = "";    // keepAnimatorStateOnDisable is false: back to the default state
            m_live = live;
        }
        internal void Advance(float dt) { if (m_enabled && m_live) m_time += dt * speed; }
    }
}
