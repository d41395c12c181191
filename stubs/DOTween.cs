// Stand-in for the tween library (DG.Tweening): linear Transform tweens advanced by the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal double elapsed;
        internal Action<float> apply;
        internal bool done;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Start(Transform target, float duration, Action<float> apply)
        {
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        // Scaled frame time; a tween whose target was destroyed is dropped, one on an inactive object keeps running.
        internal static void Advance(float deltaTime)
        {
            foreach (Tween tween in tweens.Where(t => t.target != null).ToArray())
            {
                tween.elapsed += deltaTime;
                // Progress is applied linearly here, while DOTween eases by default (OutQuad), so
                // the values in between differ, though both end on the end value.
                float t = tween.duration <= 0 ? 1 : (float)Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(t);
                tween.done = t >= 1;
            }
            tweens.RemoveAll(t => t.done || t.target == null);
        }

        internal static void Clear() => tweens.Clear();
    }

    // Each tween captures its start value when created and ends exactly on its end value.
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.Start(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Start(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return DOTween.Start(target, duration, t =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, Mathf.Lerp(start, endValue, t), p.z);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Start(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float start = target.localScale.y;
            return DOTween.Start(target, duration, t =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, Mathf.Lerp(start, endValue, t), s.z);
            });
        }

        // A decaying shake: start + punch * sin(t * vibrato * PI) * (1 - t), back to start at the end.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // The elasticity argument is ignored here; in DOTween it sets how far the shake swings
            // back past the start scale.
            Vector3 start = target.localScale;
            return DOTween.Start(target, duration, t => target.localScale = t >= 1 ? start : start + punch * (Mathf.Sin(t * vibrato * Mathf.PI) * (1 - t)));
        }
    }
}
