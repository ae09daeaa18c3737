// Small working replacement for DOTween (DG.Tweening), written from the game's callers: Tween, Tweener, Sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>A Tweener or a Sequence. Times: delay first, then loops of duration; nested tweens run on their parent's time.</summary>
    public abstract class Tween
    {
        internal float duration, delay, elapsedDelay, elapsed, at, position = -1;
        internal int loops = 1, completedLoops, frame;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool relative, started, completed, killed, playing = true;
        internal Sequence parent;
        internal TweenCallback onStart, onStepComplete, onComplete;

        internal float Full => duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : duration * loops;
        internal Tween Root => parent == null ? this : parent.Root;
        internal bool Dead => Root.killed;
        internal virtual bool Lost => false;
        internal virtual void Startup() { }
        internal virtual void Increment() { }
        internal abstract void Render(int loop, float pos);
        internal virtual void Rewind() { if (!started) return; completedLoops = 0; completed = false; position = -1; }

        /// <summary>The eased 0..1 ratio at a time of the loop (Yoyo plays odd loops backwards).</summary>
        protected float Eased(int loop, float pos)
        {
            float lt = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
            return Easing.Evaluate(ease, curve, duration > 0 ? lt / duration : 1);
        }

        /// <summary>One frame of a root tween: its delay, then its timeline; AutoKill at the end.</summary>
        internal void Step(float dt)
        {
            if (killed || parent != null || !playing) return;
            if (elapsedDelay < delay - 1e-4f) { elapsedDelay += dt; if (elapsedDelay < delay - 1e-4f) return; dt = elapsedDelay - delay; }
            Goto(elapsed += dt);
            if (completed) killed = true;
        }

        /// <summary>Moves to a time after the delay: OnStart once, OnStepComplete per loop end, OnComplete at the end.</summary>
        internal void Goto(float to)
        {
            if (Lost) { Root.killed = true; return; }
            if (!started) { started = true; Startup(); Fire(onStart); if (Dead) return; }
            float full = Full;
            if (to >= full - 1e-4f) to = full;
            if (to < 0) to = 0;
            int loop = duration > 0 ? Math.Min((int)(to / duration), loops < 0 ? int.MaxValue : loops - 1) : 0;
            float pos = duration > 0 ? to - loop * duration : 0;
            if (to < position) { completed = false; completedLoops = loop; }
            while (completedLoops < loop)
            {
                Render(completedLoops, duration); if (Dead) return;
                completedLoops++;
                Fire(onStepComplete); if (Dead) return;
                if (loopType == LoopType.Incremental) Increment();
            }
            position = to;
            Render(loop, pos); if (Dead) return;
            if (to >= full && !completed) { completed = true; Fire(onStepComplete); if (Dead) return; Fire(onComplete); }
        }

        /// <summary>As DOTween's safe mode: an error in a callback is logged and the tween goes on.</summary>
        static void Fire(TweenCallback cb)
        {
            try { cb?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Tweens one Vector3 of a transform (only the axes its setter writes), straight or along a path.</summary>
    public class Tweener : Tween
    {
        internal Transform target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 end, from, to;
        internal Vector3[] path;
        internal PathType pathType;
        internal bool snapping, shortest;
        List<Vector3> pts;
        List<float> dist;

        internal Tweener() { }
        internal override bool Lost => target == null;

        internal override void Startup()
        {
            from = get();
            if (path == null)
            {
                to = relative ? from + end : end;
                if (shortest) to = from + new Vector3(Turn(to.x - from.x), Turn(to.y - from.y), Turn(to.z - from.z));
                return;
            }
            var w = new List<Vector3> { from };
            foreach (var p in path) w.Add(relative ? from + p : p);
            int steps = pathType == PathType.CatmullRom ? 10 : 1;
            pts = new List<Vector3>();
            for (int i = 0; i + 1 < w.Count; i++)
                for (int s = 0; s < steps; s++) pts.Add(pathType == PathType.CatmullRom ? CatmullRom(w, i, (float)s / steps) : w[i]);
            pts.Add(to = w[w.Count - 1]);
            dist = new List<float> { 0 };
            for (int i = 1; i < pts.Count; i++) dist.Add(dist[i - 1] + Vector3.Distance(pts[i - 1], pts[i]));
        }

        static float Turn(float d) => ((d % 360) + 540) % 360 - 180;

        static Vector3 CatmullRom(List<Vector3> w, int i, float t)
        {
            Vector3 p1 = w[i], p2 = w[i + 1];
            Vector3 p0 = i > 0 ? w[i - 1] : 2 * p1 - p2, p3 = i + 2 < w.Count ? w[i + 2] : 2 * p2 - p1;
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
        }

        /// <summary>A point at a ratio of the path's length (constant speed).</summary>
        Vector3 PathAt(float r)
        {
            float d = Mathf.Clamp01(r) * dist[dist.Count - 1];
            int i = 1;
            while (i < pts.Count - 1 && dist[i] < d) i++;
            float seg = dist[i] - dist[i - 1];
            return Vector3.Lerp(pts[i - 1], pts[i], seg > 0 ? (d - dist[i - 1]) / seg : 1);
        }

        void Apply(float e)
        {
            var v = pts == null ? Vector3.LerpUnclamped(from, to, e) : PathAt(e);
            if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            set(v);
        }

        internal override void Render(int loop, float pos) => Apply(Eased(loop, pos));
        internal override void Rewind() { if (!started) return; base.Rewind(); Apply(Easing.Evaluate(ease, curve, 0)); }

        internal override void Increment()
        {
            var d = to - from;
            from += d; to += d;
            if (pts != null) for (int i = 0; i < pts.Count; i++) pts[i] += d;
        }
    }

    /// <summary>A timeline of nested tweens, intervals and callbacks; locked once it has started.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        internal float lastInsert;
        float lastT;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        /// <summary>Nests a tween at a time (plus its own delay); it is then driven by this sequence only.</summary>
        internal Sequence Insert(float time, Tween t)
        {
            if (killed || started || t == null || t.parent != null || t.started || t.killed) return this;
            t.at = lastInsert = time + t.delay;
            t.delay = 0;
            t.parent = this;
            items.Add(t);
            duration = Math.Max(duration, t.at + t.Full);
            return this;
        }

        internal override void Render(int loop, float pos)
        {
            if (loop != lastLoop && (loopType != LoopType.Yoyo || loop < lastLoop)) RewindItems();
            lastLoop = loop;
            float t = duration * Eased(loop, pos);
            bool back = t < lastT;
            lastT = t;
            for (int n = 0; n < items.Count; n++)
            {
                var c = items[back ? items.Count - 1 - n : n];
                if (t < c.at - 1e-4f) { if (c.position >= 0) c.Rewind(); }
                else if (Math.Min(t - c.at, c.Full) != c.position) c.Goto(t - c.at);
                if (Dead) return;
            }
        }

        void RewindItems() { for (int i = items.Count - 1; i >= 0; i--) items[i].Rewind(); lastT = 0; }
        internal override void Rewind() { if (!started) return; base.Rewind(); RewindItems(); lastLoop = 0; }
        internal override void Increment() { foreach (var c in items) c.Increment(); }
    }

    /// <summary>A sequence's callback: a zero-length nested tween whose completion calls it.</summary>
    sealed class CallbackTween : Tween
    {
        internal override void Render(int loop, float pos) { }
    }
}
