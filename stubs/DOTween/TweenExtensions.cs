// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (working tween engine): settings, callbacks, Append, Play/Pause/Kill.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        // On a Sequence the delay is an interval prepended to its timeline (its callbacks keep their order); a Tweener waits.
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t is Sequence s) s.PrependInterval(delay); else t.delay = delay;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.overshoot = ease == Ease.Flash ? 1f : 1.70158f; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static T From<T>(this T t) where T : Tweener { t.MakeFrom(); return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Insert(s.duration, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (!t.active || t.parent != null || t.isPlaying) return t;
            t.isPlaying = true;
            if (t.playedOnce && t.delayDone) t.onPlay?.Invoke();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null) t.isPlaying = false;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active || t.parent != null) return;
            if (complete) t.Complete();
            DOTween.DoKill(t);
        }
    }
}
