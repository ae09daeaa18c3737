// Small working replacement for DOTween (DG.Tweening), written from the game's callers: shortcuts, settings, control.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
            => DOTween.Add(new Tweener { target = tr, get = get, set = set, end = end, duration = duration, snapping = snapping });

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => new Vector3(t.position.x, 0, 0), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration, snapping);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => new Vector3(0, t.position.y, 0), v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, endValue, 0), duration, snapping);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => new Vector3(t.localPosition.x, 0, 0), v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(endValue, 0, 0), duration, snapping);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, () => new Vector3(0, t.localPosition.y, 0), v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0, endValue, 0), duration, snapping);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => To(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        /// <summary>Fast takes the shortest way round; the other modes turn by the whole amount (e.g. -360).</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tw = To(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration);
            // Here any mode but Fast only drops the shortest-way wrap and still tweens the Euler
            // angles to endValue, whereas DOTween treats the end value of WorldAxisAdd and
            // LocalAxisAdd as a relative rotation added about those axes.
            tw.shortest = mode == RotateMode.Fast;
            return tw;
        }

        /// <summary>From the current position through the waypoints, at constant speed along the path.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            var tw = To(t, () => t.position, v => t.position = v, Vector3.zero, duration);
            tw.path = path; tw.pathType = pathType;
            return tw;
        }
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            var tw = To(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration);
            tw.path = path; tw.pathType = pathType;
            return tw;
        }
    }

    public static class TweenSettingsExtensions
    {
        static bool Ok(Tween t) => t != null && !t.killed;

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Ok(t)) { t.ease = ease; t.curve = null; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { if (Ok(t)) { t.ease = Ease.INTERNAL_Custom; t.curve = curve; } return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (Ok(t)) t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (Ok(t)) { t.loops = loops; t.loopType = loopType; } return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (Ok(t)) t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween => t.SetRelative(true);
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (Ok(t)) t.relative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStart = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s?.Insert(s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s?.Insert(s.lastInsert, t);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.Insert(s.duration, new CallbackTween { onComplete = callback });
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Ok(s) && !s.started) { s.lastInsert = s.duration; s.duration += interval; }
            return s;
        }
    }

    /// <summary>Control of root tweens; null-safe, and a killed or nested tween ignores them.</summary>
    public static class TweenExtensions
    {
        static bool Ok(Tween t) => t != null && !t.killed && t.parent == null;

        public static T Play<T>(this T t) where T : Tween { if (Ok(t)) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (Ok(t)) t.playing = false; return t; }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!Ok(t)) return;
            t.Rewind();
            t.elapsed = 0;
            t.elapsedDelay = includeDelay ? 0 : t.delay;
            t.playing = true;
        }

        /// <summary>Kill(true) first jumps to the end (firing the callbacks on the way), unless the loops are infinite.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Ok(t)) return;
            if (complete && t.loops >= 0) { t.elapsedDelay = t.delay; t.Goto(t.Full); }
            t.killed = true;
        }
    }
}
