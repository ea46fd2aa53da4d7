// Stand-in for DOTween: the Transform shortcuts (DOMove, DOScale, DORotate, DOPath, DOKill...).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(Transform t, float duration, Action startup, Action<float> apply)
        {
            return DOTween.Add(new Tweener(t, duration, startup, apply));
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static float Lerp(float a, float b, float e, bool snapping)
        {
            float v = a + (b - a) * e;
            return snapping ? (float)Math.Round(v) : v;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 s = default(Vector3);
            return To(t, duration, () => s = t.position, e => t.position = Snap(Vector3.LerpUnclamped(s, endValue, e), snapping));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float s = 0f;
            return To(t, duration, () => s = t.position.y, e => { Vector3 p = t.position; p.y = Lerp(s, endValue, e, snapping); t.position = p; });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 s = default(Vector3);
            return To(t, duration, () => s = t.localPosition, e => t.localPosition = Snap(Vector3.LerpUnclamped(s, endValue, e), snapping));
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float s = 0f;
            return To(t, duration, () => s = t.localPosition.y, e => { Vector3 p = t.localPosition; p.y = Lerp(s, endValue, e, snapping); t.localPosition = p; });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 s = default(Vector3);
            return To(t, duration, () => s = t.localScale, e => t.localScale = Vector3.LerpUnclamped(s, endValue, e));
        }

        static Tweener Rotate(Transform t, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Vector3 s = default(Vector3), d = default(Vector3);
            return To(t, duration, () =>
            {
                s = local ? t.localEulerAngles : t.eulerAngles;
                d = endValue - s;
                if (mode == RotateMode.Fast) d = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
            }, e =>
            {
                if (local) t.localEulerAngles = s + d * e; else t.eulerAngles = s + d * e;
            });
        }

        static float Shortest(float a) { return ((a % 360f) + 540f) % 360f - 180f; }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, endValue, duration, mode, true);
        }

        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // This stub ignores resolution, while DOTween uses it to subdivide curved paths.
            return Path(t, path, duration, pathType, false);
        }

        internal static Tweener Path(Transform t, Vector3[] path, float duration, PathType pathType, bool local)
        {
            Vector3[] p = null;
            return To(t, duration, () =>
            {
                p = new Vector3[path.Length + 1];
                p[0] = local ? t.localPosition : t.position;
                Array.Copy(path, 0, p, 1, path.Length);
            }, e =>
            {
                Vector3 v = PathPoint(p, pathType == PathType.CatmullRom, e);
                if (local) t.localPosition = v; else t.position = v;
            });
        }

        static Vector3 PathPoint(Vector3[] p, bool catmullRom, float e)
        {
            int n = p.Length - 1;
            if (n <= 0) return p[0];
            // Time is split evenly between segments, so a short segment takes as long as a long
            // one, while DOTween moves along a path at constant speed by its length; with three
            // points (n = 2) and e = 0.75, f = 1.5 gives segment i = 1 at u = 0.5.
            float f = Mathf.Clamp01(e) * n;
            int i = Math.Min((int)f, n - 1);
            float u = f - i;
            if (!catmullRom) return Vector3.LerpUnclamped(p[i], p[i + 1], u);
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
            return (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u)) * 0.5f;
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
