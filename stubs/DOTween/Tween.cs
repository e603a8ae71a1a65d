// Stand-in for DOTween's Tween, Tweener, Sequence, Ease, LoopType and TweenCallback (working tween engine): timeline, delay, loops, eases, callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub lacks DOTween's Incremental loop type; only Restart and Yoyo exist.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only four eases exist in this stub; DOTween offers many more, such as InOutQuad and the
    /// cubic and elastic eases.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, Flash }

    public abstract class Tween
    {
        internal const float Eps = 1e-5f;

        public object id;
        internal object target;
        internal float delay, duration, elapsed, delayElapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal float overshoot = 1.70158f;
        internal bool autoKill = true, isPlaying = true, active = true, playedOnce, delayDone, completed;
        internal Sequence parent;
        internal TweenCallback onPlay, onComplete, onKill;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetDead => target is UnityEngine.Object o && o == null;

        internal abstract void Startup();
        internal abstract void Apply(float easedPosition);

        internal void Update(float dt)
        {
            if (!isPlaying) return;
            if (!delayDone)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - Eps) return;
                dt = Math.Max(0f, delayElapsed - delay);
                delayDone = true;
            }
            if (!playedOnce)
            {
                StartPlaying();
                if (!active || !isPlaying) return;
            }
            Goto(elapsed + dt);
        }

        internal void StartPlaying()
        {
            playedOnce = true;
            Startup();
            if (active) onPlay?.Invoke();
        }

        internal void Goto(float t)
        {
            float full = FullDuration;
            bool done = t >= full - Eps;
            elapsed = done ? full : t;
            if (TargetDead) { DOTween.KillSilently(this); return; }
            float p;
            int loop;
            if (duration <= 0f) { loop = done ? Math.Max(loops, 1) - 1 : 0; p = 1f; }
            else if (done) { loop = loops - 1; p = 1f; }
            else { loop = (int)(elapsed / duration); p = (elapsed - loop * duration) / duration; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Apply(Evaluate(ease, p, overshoot));
            if (!done || completed || !active) return;
            completed = true;
            onComplete?.Invoke();
            if (parent != null || !active) return;
            if (autoKill) DOTween.DoKill(this); else isPlaying = false;
        }

        internal void Complete()
        {
            if (completed || loops < 0 || !active) return;
            isPlaying = true;
            delayDone = true;
            if (!playedOnce) StartPlaying();
            if (active) Goto(FullDuration);
        }

        internal static float Evaluate(Ease e, float p, float overshoot)
        {
            switch (e)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return -p * (p - 2f);
                case Ease.Flash:
                    // Triangle wave: `overshoot` flashes (1 by default for Flash, as documented) between start (0) and end (1):
                    // an odd count ends on the end value, an even one on the start value.
                    float x = p * overshoot;
                    int k = (int)Math.Floor(x);
                    float f = x - k;
                    if (k >= overshoot) { k--; f = 1f; }
                    return k % 2 == 0 ? f : 1f - f;
                default: return p;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { ease = Ease.OutQuad; }
        internal abstract void MakeFrom();
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        T start, end;
        bool isFrom;

        internal TweenerCore(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Startup() { if (!isFrom) start = get(); }
        internal override void Apply(float e) => set(lerp(start, end, e));
        internal override void MakeFrom() { isFrom = true; start = end; end = get(); set(start); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(Tween tween, float at)> children = new List<(Tween, float)>();

        internal Sequence() { ease = Ease.Linear; DOTween.Add(this); }

        internal void Insert(float at, Tween t)
        {
            if (t.parent != null || !t.active) return;
            t.parent = this;
            DOTween.Remove(t);
            if (t.loops < 0) t.loops = 1;
            at += t.delay;
            t.delay = 0f;
            t.delayDone = true;
            children.Add((t, at));
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void PrependInterval(float interval)
        {
            for (int i = 0; i < children.Count; i++) children[i] = (children[i].tween, children[i].at + interval);
            duration += interval;
        }

        internal override void Startup() { }

        internal override void Apply(float e)
        {
            float time = e * duration;
            foreach (var (c, at) in children.ToArray())
            {
                if (!active) return;
                if (!c.active || c.TargetDead || (time < at && !c.playedOnce)) continue;
                if (!c.playedOnce) c.StartPlaying();
                c.Goto(Math.Clamp(time - at, 0f, c.FullDuration));
            }
        }
    }
}
