// Stand-in for the Unity engine (UnityEngine.dll and UnityEngine.UI): events, the event system and UI holders.
// Pointer events reach the game only through EventSystem.Click/Drag, which the host calls for "click"/"drag".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners set by the scene (the host) stand for Unity's persistent listeners: a clone keeps them,
    /// pointed at the cloned component when the listener is a method of an object inside the cloned hierarchy.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_calls = new List<Delegate>();
        /// <summary>
        /// Clears every listener, including those the scene set, whereas Unity's RemoveAllListeners
        /// removes only listeners added in code.
        /// </summary>
        public void RemoveAllListeners() => m_calls.Clear();
        /// <summary>
        /// Counts all listeners, including those added through AddListener, while Unity counts only
        /// persistent ones.
        /// </summary>
        public int GetPersistentEventCount() => m_calls.Count;
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.m_calls = m_calls.Select(d => d.Target is Object o && map.TryGetValue(o, out var n)
                ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d).ToList();
            return c;
        }
        protected void Call(params object[] args) { foreach (var d in m_calls.ToArray()) d.DynamicInvoke(args); }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void Invoke() => Call();
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_calls.Remove(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, pressPosition, delta;
        public GameObject pointerEnter, pointerPress, pointerDrag;
        public Camera pressEventCamera, enterEventCamera;
        public InputButton button;
        public int clickCount, pointerId;
        public bool dragging;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_systems = new List<EventSystem>();
        /// <summary>The first enabled event system, as in Unity.</summary>
        public static EventSystem current
        {
            get { s_systems.RemoveAll(s => s == null); return s_systems.FirstOrDefault(); }
            set { if (value != null) { s_systems.Remove(value); s_systems.Insert(0, value); } }
        }
        void OnEnable() { if (!s_systems.Contains(this)) s_systems.Add(this); }
        void OnDisable() { s_systems.Remove(this); }

        /// <summary>Host: press and release on an object, as a tap on it would (down, up, click).
        /// False when no event system is enabled or the object is not active.</summary>
        public static bool Click(GameObject target, Vector2 screenPos)
        {
            if (current == null || target == null || !target.activeInHierarchy) return false;
            var data = Data(target, screenPos);
            Each<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Each<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Each<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            return true;
        }

        /// <summary>Host: a drag on an object: pointer down, one drag step per frame part, pointer up at the end.</summary>
        public static PointerEventData Press(GameObject target, Vector2 screenPos)
        {
            if (current == null || target == null || !target.activeInHierarchy) return null;
            var data = Data(target, screenPos);
            Each<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Each<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            return data;
        }
        public static void DragBy(PointerEventData data, Vector2 delta)
        {
            data.delta = delta; data.position += delta; data.dragging = true;
            Each<IDragHandler>(data.pointerPress, h => h.OnDrag(data));
        }
        public static void Lift(PointerEventData data)
        {
            Each<IEndDragHandler>(data.pointerPress, h => h.OnEndDrag(data));
            Each<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
        }

        static PointerEventData Data(GameObject target, Vector2 pos) => new PointerEventData(current)
        {
            position = pos, pressPosition = pos, pointerEnter = target, pointerPress = target,
            pressEventCamera = Camera.main, clickCount = 1
        };
        /// <summary>
        /// Sends only to the target's own components, whereas Unity's input module passes pointer
        /// events up to a parent that handles them, so here a press on a child of a button does not
        /// reach the button.
        /// </summary>
        static void Each<T>(GameObject go, Action<T> act)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var h in go.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                try { act(h); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// Image inherits this empty body, so unlike Unity's Image it does not resize the rectangle
        /// to its sprite.
        /// </summary>
        public virtual void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite, overrideSprite;
        public Type type;
        public FillMethod fillMethod;
        public bool preserveAspect;
        float m_fillAmount = 1f;
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
        public int fontSize = 14;
        public Font font;
        public FontStyle fontStyle;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// The pressed button is not checked, so any button clicks it, unlike Unity, which answers
        /// only the left one.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>A press sets the value from the pointer's place along the slider's width, a drag moves it
    /// (the canvas's origin is the screen's centre, one unit a pixel, as the host places UI pointers).</summary>
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : Events.UnityEvent<float> { }
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        float m_value;
        public float value
        {
            get => m_value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_value) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
        public void OnPointerDown(PointerEventData eventData) => Move(eventData);
        public void OnDrag(PointerEventData eventData) => Move(eventData);
        void Move(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            var r = ((RectTransform)transform).rect;
            value = Mathf.Lerp(minValue, maxValue, (eventData.position.x - Screen.width / 2f - transform.position.x - r.x) / r.width);
        }
    }

    /// <summary>
    /// This stub's Toggle is not a pointer-click handler, so a click does not flip isOn as it does
    /// in Unity.
    /// </summary>
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_isOn;
        public bool isOn { get => m_isOn; set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); } }
    }
}
