// Stand-in for DOTween's shortcut extensions (working tween engine): DOFade, DOText, DOScale, DOMove, DOJump, DOAnchorPos/X/Y.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween's DOMove, DOAnchorPos and DOJump, these stub methods take no snapping
    /// argument, so their values are never rounded to whole numbers.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            new TweenerCore<float>(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new TweenerCore<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp);

        // The new text is written over the old one from the left, one character at a time.
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            new TweenerCore<string>(target, () => target.text ?? "", s => target.text = s, endValue ?? "", duration, (a, b, t) =>
            {
                int k = (int)Math.Round(Math.Max(a.Length, b.Length) * Math.Clamp(t, 0f, 1f));
                return b.Substring(0, Math.Min(k, b.Length)) + (k < a.Length ? a.Substring(k) : "");
            });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);

        // A Sequence, as in DOTween: straight line to endValue plus numJumps parabolic hops of jumpPower height.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int n = Math.Max(1, numJumps);
            var hop = new TweenerCore<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, (a, b, t) =>
            {
                float u = t * n, f = u - (float)Math.Floor(u);
                return Vector3.LerpUnclamped(a, b, t) + Vector3.up * (jumpPower * 4f * f * (1f - f));
            }) { ease = Ease.Linear };
            var s = DOTween.Sequence();
            s.target = target;
            return s.Append(hop);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            new TweenerCore<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Vector2.LerpUnclamped);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            new TweenerCore<float>(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, Lerp);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            new TweenerCore<float>(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, Lerp);
    }
}
