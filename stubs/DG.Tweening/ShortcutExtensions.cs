// Stand-in for the tweening library DOTween (DG.Tweening): the shortcut tweens on Transform, RectTransform and Image.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, endValue, duration, snapping, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, endValue, duration, snapping, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 s = Vector3.zero;
            return TweenManager.Add(target, duration, () => s = target.localScale, p => target.localScale = Lerp(s, endValue, p));
        }

        // Fast takes the shortest way to the end angles; FastBeyond360 goes to them as given; the AxisAdd modes add them.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 s = Vector3.zero, e = endValue;
            return TweenManager.Add(target, duration, () =>
            {
                s = target.rotation.eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    e = new Vector3(s.x + DeltaAngle(s.x, endValue.x), s.y + DeltaAngle(s.y, endValue.y), s.z + DeltaAngle(s.z, endValue.z));
                }
                else if (mode != RotateMode.FastBeyond360)
                {
                    // Both AxisAdd modes add the angles to the start Euler angles and lerp them
                    // the same way here, while DOTween rotates around the world or the local axes
                    // respectively.
                    e = s + endValue;
                }
            }, p => target.rotation = Quaternion.Euler(Lerp(s, e, p)));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, endValue, duration, snapping, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, endValue, duration, snapping, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color s = Color.white;
            return TweenManager.Add(target, duration, () => s = target.color, p => target.color = new Color(
                Lerp(s.r, endValue.r, p), Lerp(s.g, endValue.g, p), Lerp(s.b, endValue.b, p), Lerp(s.a, endValue.a, p)));
        }

        // One float of the target, read when the tween starts and written each step.
        private static Tweener To(Object target, float endValue, float duration, bool snapping, System.Func<float> get, System.Action<float> set)
        {
            float s = 0f;
            return TweenManager.Add(target, duration, () => s = get(), p => set(Lerp(s, endValue, p, snapping)));
        }

        private static float Lerp(float a, float b, float p, bool snapping = false)
        {
            float v = p == 1f ? b : a + (b - a) * p;
            return snapping ? (float)System.Math.Round(v) : v;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        private static float DeltaAngle(float from, float to)
        {
            return ((to - from) % 360f + 540f) % 360f - 180f;
        }
    }
}
