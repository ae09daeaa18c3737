// The start: does the Unity player's part. Registers the scenes and prefabs, loads Title, steps frames and turns
// the commands (frames, click, key, drag, hit, trigger, state, show) into input and contacts; returns what the game logged.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class GameHost
    {
        static readonly StringBuilder s_out = new StringBuilder();
        static bool s_hooked;

        /// <summary>True when started with --debug: the development build's debug objects are in their scenes.</summary>
        public static bool DebugBuild { get; private set; }

        /// <summary>Starts the game afresh (as the player does) and loads Title; returns what the first frame logged.</summary>
        public static string Start(bool debug = false)
        {
            if (!s_hooked) { Engine.Logged += l => s_out.AppendLine(l); s_hooked = true; }
            DebugBuild = debug;
            Engine.Reset();
            Project.Register();
            SceneManager.LoadScene("Title");
            Engine.Step();
            return Flush();
        }

        static string Flush() { var s = s_out.ToString(); s_out.Clear(); return s; }

        /// <summary>Runs one command line and returns what the game logged plus what the command shows.</summary>
        public static string Run(string line)
        {
            var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            string shown;
            try { shown = Command(a[0], a.Skip(1).ToArray()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            { shown = "usage: frames N | click NAME | hold NAME N | key KEY [N] | drag DX DY [N] [NAME] | hit A B [stay|exit] | trigger A B [stay|exit] | state | show NAME | quit"; }
            var log = Flush();
            return shown == null ? log : log + shown + "\n";
        }

        static string Command(string cmd, string[] a)
        {
            switch (cmd)
            {
                case "frames":
                    Engine.Frames(int.Parse(a[0]));
                    return null;
                case "click":
                    a = new[] { string.Join(" ", a) };
                    var target = Find(a[0]);
                    if (target != null && target.GetComponents<Component>().Any(c => c is IEventSystemHandler))
                    {
                        if (!EventSystem.Click(target, Screen(target))) return "no event system takes the click";
                    }
                    else if (GUI.Labels.Contains(a[0])) GUI.Click(a[0]);
                    else return $"nothing to click: {a[0]}";
                    Engine.Step();
                    return $"clicked {a[0]}";
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[0], true);
                    int keyFrames = a.Length > 1 ? int.Parse(a[1]) : 1;
                    Input.Hold(key);
                    Engine.Frames(keyFrames);
                    Input.Release(key);
                    Engine.Step();
                    return null;
                case "hold":
                    var pressed = Find(a[0]);
                    int holdFrames = int.Parse(a[1]);
                    var held = pressed != null ? EventSystem.Press(pressed, Screen(pressed)) : null;
                    if (held == null) return $"nothing to hold: {a[0]}";
                    Engine.Frames(holdFrames);
                    EventSystem.Lift(held);
                    Engine.Step();
                    return $"held {a[0]}";
                case "drag":
                    return Drag(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture), a.Length > 2 ? int.Parse(a[2]) : 10,
                        a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
                case "hit":
                case "trigger":
                    GameObject x = Find(a[0]), y = Find(a[1]);
                    if (x == null || y == null) return $"not found: {(x == null ? a[0] : a[1])}";
                    Vector2 n = Normal(x, y);
                    var p = (Vector2)(x.transform.position + y.transform.position) * 0.5f;
                    var phase = a.Length > 2 ? (ContactPhase)Enum.Parse(typeof(ContactPhase), a[2], true) : ContactPhase.Enter;
                    bool met = false;
                    Engine.Step(() =>
                    {
                        if (cmd == "hit" && phase == ContactPhase.Enter) { Bounce(x, n); Bounce(y, -n); }
                        met = Physics2D.Contact(x, y, p, n, cmd == "trigger", phase);
                    });
                    return met ? $"{cmd} {a[0]} {a[1]}" : "no enabled collider on one side";
                case "state":
                    return State();
                case "show":
                    var drawn = Find(string.Join(" ", a));
                    return drawn != null ? Show(drawn.transform) : $"not found: {string.Join(" ", a)}";
                default:
                    throw new FormatException();
            }
        }

        /// <summary>The active object with that name ("Parent/Child" paths work too); "NAME#k" is the k-th of that name.</summary>
        public static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash < 0) return GameObject.Find(name);
            var all = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name.Substring(0, hash)).ToArray();
            int k = int.Parse(name.Substring(hash + 1));
            return k < all.Length ? all[k] : null;
        }

        /// <summary>The contact normal seen from a: the face of b's box that a's centre lies beyond, else from b's centre to a's.</summary>
        static Vector2 Normal(GameObject a, GameObject b)
        {
            var box = b.GetComponent<BoxCollider2D>();
            var q = b.transform.rotation;
            Vector2 d = Quaternion.Inverse(q) * (a.transform.position - b.transform.position);
            if (box != null)
            {
                Vector2 e = Vector3.Scale(box.size, b.transform.lossyScale);
                d = Mathf.Abs(d.x) * Mathf.Abs(e.y) > Mathf.Abs(d.y) * Mathf.Abs(e.x) ? new Vector2(d.x, 0) : new Vector2(0, d.y);
            }
            return d.sqrMagnitude > 0 ? ((Vector2)(q * d)).normalized : Vector2.up;
        }

        /// <summary>The solver's part of a contact: a body moving into the other leaves mirrored about the normal (bouncy, no friction).</summary>
        static void Bounce(GameObject go, Vector2 n)
        {
            var rb = go.GetComponentInParent<Rigidbody2D>();
            float into = rb != null && !rb.isKinematic ? Vector2.Dot(rb.velocity, n) : 0f;
            if (into < 0) rb.velocity -= 2f * into * n;
        }

        /// <summary>Where the object is on the screen: a world object through the main camera, a UI object from the
        /// screen's centre (the canvas's origin), one unit a pixel.</summary>
        static Vector2 Screen(GameObject go)
        {
            var cam = Camera.main;
            return cam != null && !(go.transform is RectTransform) ? (Vector2)cam.WorldToScreenPoint(go.transform.position)
                : new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f) + (Vector2)go.transform.position;
        }

        /// <summary>A drag by (dx, dy) screen pixels, spread over steps frames (10 unless told): on the touch panel, or
        /// from the centre of the named UI object.</summary>
        static string Drag(float dx, float dy, int steps, string name)
        {
            var target = name != null ? Find(name) : UnityEngine.Object.FindObjectOfType<GameTouchPanel>()?.gameObject;
            if (target == null) return name != null ? $"not found: {name}" : "no touch panel";
            var data = EventSystem.Press(target, name != null ? Screen(target) : new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 3f));
            if (data == null) return "no event system takes the drag";
            for (int i = 0; i < steps; i++) { EventSystem.DragBy(data, new Vector2(dx, dy) / steps); Engine.Step(); }
            EventSystem.Lift(data);
            Engine.Step();
            return $"dragged {dx} {dy}";
        }

        /// <summary>Scene, game state, stage, score, lives, time left, blocks left, boss HP.</summary>
        public static string State()
        {
            var sb = new StringBuilder("scene " + string.Join("+", SceneManager.Loaded));
            var gs = GameSystem.instance;
            if (gs != null)
            {
                sb.Append($" | state {gs.GetGameStatus()} | stage {gs.GetWorldId() + 1}-{gs.GetAreaId() + 1}");
                sb.Append($" | score {gs.GetScore(0)} | lives {gs.GetPlayerNum(0)}");
                if (StageTimer.instance != null) sb.Append($" | time {StageTimer.instance.GetRemainTime():0.0}");
                if (BlockList.instance != null) sb.Append($" | blocks {BlockList.instance.GetLiveBlokeNum()}");
                var boss = GameEnemyMgr.Instance != null ? GameEnemyMgr.Instance.GetBoss() : null;
                var bb = boss != null ? boss.GetComponent<BossStageEnemyBase>() : null;
                if (bb != null) sb.Append($" | boss {bb.name} {bb.Hp:0.#}/{bb.HpMax:0.#}");
            }
            if (DebugBuild && UnityEngine.Object.FindObjectOfType<DebugScreen>() != null) foreach (var row in DebugScreen.rows.Where(r => r != "")) sb.Append("\n" + row);
            return sb.ToString();
        }

        /// <summary>What a screen would draw of the object: it and each object under it, one line each, with its path and
        /// its Text's text, sprite, Image fill, Slider value and Animator state; an object that is off shows as inactive.</summary>
        static string Show(Transform t)
        {
            var sb = new StringBuilder();
            for (var p = t; p != null; p = p.parent) sb.Insert(0, p == t ? p.name : p.name + "/");
            var go = t.gameObject;
            if (!go.activeSelf) return sb.Append(" | inactive").ToString();
            var text = go.GetComponent<Text>();
            if (text != null) sb.Append(" | text " + text.text.Replace("\n", " "));
            var sr = go.GetComponent<SpriteRenderer>();
            var image = go.GetComponent<Image>();
            var sprite = sr != null ? sr.sprite : image?.sprite;
            if (sprite != null) sb.Append(" | sprite " + sprite.name);
            if (image != null && image.type == Image.Type.Filled) sb.Append($" | fill {image.fillAmount:0.###}");
            var slider = go.GetComponent<Slider>();
            if (slider != null) sb.Append($" | value {slider.value:0.###}");
            var anim = go.GetComponent<Animator>();
            if (anim != null && anim.CurrentState != "") sb.Append(" | anim " + anim.CurrentState);
            foreach (Transform child in t) sb.Append("\n" + Show(child));
            return sb.ToString();
        }
    }
}
