// Stand-in for DOTween's static DOTween class (working tween engine): runs every live tween on EngineLoop.TweenUpdate, Sequence(), KillAll.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// This stub runs its setup once on module load and takes no settings, unlike DOTween's
        /// public Init, which accepts recycling, safe-mode and logging options.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            EngineLoop.TweenUpdate += Update;
            EngineLoop.Resetting += () => { foreach (var t in tweens) t.active = false; tweens.Clear(); };
        }

        public static Sequence Sequence() => new Sequence();

        public static int KillAll(bool complete = false) => KillAll(complete, null);

        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                if (idsOrTargetsToExclude != null && Array.Exists(idsOrTargetsToExclude, o => o != null && (o.Equals(t.id) || o.Equals(t.target)))) continue;
                if (complete) t.Complete();
                DoKill(t);
                n++;
            }
            return n;
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void DoKill(Tween t)
        {
            if (!t.active) return;
            KillSilently(t);
            t.onKill?.Invoke();
        }

        internal static void KillSilently(Tween t)
        {
            t.active = false;
            t.isPlaying = false;
            if (t is Sequence s) foreach (var (c, _) in s.children) c.active = false;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                if (t.TargetDead) { KillSilently(t); continue; }
                t.Update(dt);
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}
