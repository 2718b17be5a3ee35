// Stand-in for DOTween: tweens on transforms and values, run by the engine stand-in's frame loop
// in scaled game time, ending exactly on the end value before OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStub;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    /// <summary>
    /// Only three of DOTween's many ease values exist here.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
    }

    public class Tweener : Tween
    {
        internal Tweener(float duration, UnityEngine.Object target, Action<float> apply)
        {
            float elapsed = 0;
            Engine.AddTicker(() =>
            {
                if (target is not null && target == null) return false;
                elapsed += Time.deltaTime;
                float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
                apply(t >= 1 ? 1 : ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t));
                onUpdate?.Invoke();
                if (t < 1) return true;
                onComplete?.Invoke();
                return false;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter();
            return new Tweener(duration, null, k => setter(from + (endValue - from) * k));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.position.x;
            return new Tweener(duration, target, k => { var p = target.position; p.x = from + (endValue - from) * k; target.position = p; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return new Tweener(duration, target, k => { var p = target.localPosition; p.y = from + (endValue - from) * k; target.localPosition = p; });
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.z;
            return new Tweener(duration, target, k => { var p = target.localPosition; p.z = from + (endValue - from) * k; target.localPosition = p; });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tweener(duration, target, k => target.localScale = from + (endValue - from) * k);
        }

        /// <summary>Moves from the current position through each point of the path.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            var pts = new List<Vector3> { target.position };
            pts.AddRange(path);
            return new Tweener(duration, target, k => target.position = PointOn(pts, k, pathType == PathType.CatmullRom));
        }

        static Vector3 PointOn(List<Vector3> p, float k, bool curve)
        {
            int n = p.Count - 1;
            if (n <= 0) return p[0];
            // Time is split evenly among the segments whatever their lengths, so speed changes
            // between short and long legs, unlike DOTween, which keeps a constant speed along a
            // path.
            float f = k * n;
            int i = Math.Min((int)f, n - 1);
            float u = f - i;
            if (!curve) return p[i] + (p[i + 1] - p[i]) * u;
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
            return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * (u * u) + (3 * b - a - 3 * c + d) * (u * u * u));
        }
    }
}
