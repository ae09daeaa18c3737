// Stand-in for the Unity engine (UnityEngine.dll): coroutines and yield instructions, Time, Input, Debug, GUI,
// Screen, Application, Shader warm-up. Input and GUI clicks are set by the host for the coming frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal float m_waitUntil;
        internal int m_lastFrame = -1;
        internal bool m_done, m_stopped;
        internal string m_methodName;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps straight from 0 to 1 here, whereas Unity reports fractional progress
        /// while an operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation = true;
    }

    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// Every frame lasts exactly Engine.FrameTime here, scaled by timeScale, whereas Unity
        /// measures the real duration of each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// This is derived from the frame count, not a wall clock as in Unity, so it also counts
        /// frames run while timeScale is 0.
        /// </summary>
        public static float realtimeSinceStartup => frameCount * Engine.FrameTime;
        public static float timeSinceLevelLoad => time - s_levelLoadTime;
        static float s_levelLoadTime;
        internal static void BeginFrame()
        {
            if (frameCount > 0) time += deltaTime;
            frameCount++;
        }
        internal static void LevelLoaded() => s_levelLoadTime = time;
        internal static void Reset() { time = 0; frameCount = 0; s_levelLoadTime = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    /// <summary>Key and mouse state that the host sets for the coming frames (Hold/Release), read by the game.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey => s_held.Count > 0;
        public static bool anyKeyDown => s_down.Count > 0;

        public static bool GetKey(KeyCode k) => s_held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => s_down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => s_up.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);

        /// <summary>Host: press a key (down in the next frame, held until Release).</summary>
        public static void Hold(KeyCode k) { if (s_held.Add(k)) s_down.Add(k); }
        /// <summary>Host: release a key (up in the next frame).</summary>
        public static void Release(KeyCode k) { if (s_held.Remove(k)) s_up.Add(k); }
        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); }
        internal static void Reset() { s_held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        /// <summary>
        /// This is always true here, whereas Unity answers true only in the editor or a development
        /// build.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Log("Warning: " + message);
        public static void LogError(object message) => Engine.Log("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Engine.LogException(e);
        /// <summary>
        /// DrawRay and DrawLine draw nothing in this stub, where Unity draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
        /// <summary>
        /// This copies only fontSize, whereas Unity's copy constructor copies every property of the
        /// style.
        /// </summary>
        public GUIStyle(GUIStyle other) { fontSize = other?.fontSize ?? 0; }
    }
    public class GUISkin { public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(); }

    /// <summary>Immediate-mode GUI: OnGUI runs once a frame; a Button answers true for the label the host clicked.</summary>
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        static readonly HashSet<string> s_clicks = new HashSet<string>(), s_pending = new HashSet<string>();
        static readonly List<string> s_labels = new List<string>();
        /// <summary>Host: the buttons drawn in the last frame.</summary>
        public static IReadOnlyList<string> Labels => s_labels;
        /// <summary>Host: click the GUI button with this label in the next frame.</summary>
        public static void Click(string label) => s_pending.Add(label);
        public static bool Button(Rect position, string text) => Button(position, text, skin.button);
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (!s_labels.Contains(text)) s_labels.Add(text);
            return s_clicks.Remove(text);
        }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        internal static void BeginFrame() { s_clicks.Clear(); s_clicks.UnionWith(s_pending); s_pending.Clear(); s_labels.Clear(); }
        internal static void EndFrame() { s_pending.UnionWith(s_clicks); }
        internal static void Reset() { s_clicks.Clear(); s_pending.Clear(); s_labels.Clear(); }
    }

    /// <summary>A fixed portrait screen; the host may set its size.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 60;
        public static bool isEditor => false;
        /// <summary>
        /// This only logs, whereas a Unity player quits.
        /// </summary>
        public static void Quit() => Engine.Log("Application.Quit");
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name yields a new shader here, whereas Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static void WarmupAllShaders() { }
    }
}
