// Small working replacement for DOTween (DG.Tweening), written from the game's callers: the runner, DOVirtual, eases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static Runner s_runner;

        public static Sequence Sequence() => Add(new DG.Tweening.Sequence());

        /// <summary>Registers a new root tween; it starts on the next frame's update unless paused.</summary>
        internal static T Add<T>(T t) where T : Tween
        {
            if (s_runner == null)
            {
                s_tweens.Clear();
                var go = new GameObject("[DOTween]");
                s_runner = go.AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            t.frame = Time.frameCount;
            s_tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            foreach (var t in s_tweens.ToArray())
                if (t.frame < Time.frameCount)
                    try { t.Step(dt); } catch (Exception e) { t.killed = true; Debug.LogException(e); }
            s_tweens.RemoveAll(t => t.killed || t.parent != null);
        }

        sealed class Runner : MonoBehaviour
        {
            void Update() => DOTween.Update(Time.deltaTime);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
            => DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback);
    }

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    /// <summary>Penner's eases: each family is an In curve, Out mirrors it, InOut joins both halves.</summary>
    static class Easing
    {
        internal static float Evaluate(Ease e, AnimationCurve c, float x)
        {
            if (e == Ease.INTERNAL_Custom) return c.Evaluate(x * (c.length > 0 ? c.keys[c.length - 1].time : 1));
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (e == Ease.INTERNAL_Zero) return 1;
            int i = (int)e - (int)Ease.InSine;
            // The Flash eases fall back to linear here, unlike DOTween, which gives them a
            // flashing curve shaped by overshoot and period.
            if (i < 0 || e >= Ease.Flash) return x;
            int f = i / 3;
            switch (i % 3)
            {
                case 0: return In(f, x, false);
                case 1: return 1 - In(f, 1 - x, false);
                default: return x < 0.5f ? In(f, 2 * x, true) / 2 : 1 - In(f, 2 - 2 * x, true) / 2;
            }
        }

        static float In(int f, float x, bool inOut)
        {
            switch (f)
            {
                case 0: return 1 - Mathf.Cos(x * Mathf.PI / 2);
                case 5: return x <= 0 ? 0 : Mathf.Pow(2, 10 * (x - 1));
                case 6: return 1 - Mathf.Sqrt(1 - x * x);
                case 7:
                    float p = inOut ? 0.45f : 0.3f;
                    return x <= 0 || x >= 1 ? x : -Mathf.Pow(2, 10 * (x - 1)) * Mathf.Sin((x - 1 - p / 4) * 2 * Mathf.PI / p);
                case 8:
                    float s = inOut ? 1.70158f * 1.525f : 1.70158f;
                    return x * x * ((s + 1) * x - s);
                case 9: return 1 - OutBounce(1 - x);
                default: return Mathf.Pow(x, f + 1);
            }
        }

        static float OutBounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
        }
    }
}
