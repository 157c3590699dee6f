// Replacement for the DOTween tween library (DG.Tweening): the tweens that src/ starts, run by the
// engine's frame loop. A tween waits its delay, goes from the value at its start to its end value over
// its duration, sets the end value exactly and calls OnComplete; one whose target was destroyed is
// dropped without its callback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only OutBounce; DOTween's Ease enum has many more values.
    /// </summary>
    public enum Ease { OutBounce }
    public enum RotateMode { Fast }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int born = Engine.frame;
        internal bool unscaled;
        internal Func<Action<float>> begin;
        Action<float> apply;
        Action onComplete;

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        /// <summary>
        /// The ease is ignored here, so every tween moves linearly with time; DOTween applies the
        /// ease it is given, or OutQuad by default, so OutBounce gives no bounce here.
        /// </summary>
        public Tween SetEase(Ease ease) { return this; }
        public Tween SetUpdate(bool ignoreTimeScale) { unscaled = ignoreTimeScale; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        /// <summary>Moves the tween one frame on; true once it has ended.</summary>
        internal bool Advance()
        {
            if (!target) return true;
            if (born == Engine.frame) return false;
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0 && (delay -= dt) > 0) return false;
            if (apply == null) apply = begin();
            elapsed += dt;
            float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(p);
            if (p < 1) return false;
            try { onComplete?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static void Update() { foreach (var t in tweens.ToList()) if (t.Advance()) tweens.Remove(t); }

        internal static Tween To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tween { target = target, duration = duration };
            t.begin = () => { var start = get(); return p => set(p >= 1 ? end : lerp(start, end, p)); };
            tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float F(float a, float b, float p) { return a + (b - a) * p; }

        public static Tween DOScale(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, new Vector3(end, end, end), duration, Vector3.Lerp);
        }
        public static Tween DOLocalMoveX(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, duration, F);
        }
        public static Tween DOLocalMoveY(this Transform t, float end, float duration)
        {
            return DOTween.To(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, duration, F);
        }
        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, end, duration, Vector3.Lerp);
        }
        public static Tween DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(t, () => t.rotation, v => t.rotation = v, Quaternion.Euler(end), duration, Quaternion.Lerp);
        }
        public static Tween DOFade(this Image i, float end, float duration)
        {
            return DOTween.To(i, () => i.color.a, v => i.color = new Color(i.color.r, i.color.g, i.color.b, v), end, duration, F);
        }
        public static Tween DOFillAmount(this Image i, float end, float duration)
        {
            return DOTween.To(i, () => i.fillAmount, v => i.fillAmount = v, end, duration, F);
        }
        public static Tween DOColor(this Text t, Color end, float duration)
        {
            return DOTween.To(t, () => t.color, v => t.color = v, end, duration, Color.Lerp);
        }
        /// <summary>Drops the target's tweens without their callbacks.</summary>
        public static int DOKill(this Component target) { return DOTween.tweens.RemoveAll(t => t.target == target); }
    }
}
