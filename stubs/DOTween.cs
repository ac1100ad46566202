/*
 * Stand-in for DOTween and DOTween Pro's DOTweenAnimation (not the real library): each tween moves
 * its value from where it stands when it starts to its end value over its duration, frame by
 * frame (every ease is linear here), with delay, loops (-1 forever, restart or yoyo), unscaled
 * update, OnStart and OnComplete; sequences run their parts one after another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only a few of DOTween's ease names exist here, so code that names any other ease will not
    /// compile against this stub.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad, InCirc, OutCirc, OutQuart, InBack, InElastic, OutElastic, InOutBounce }
    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool unscaled, started, killed;
        internal TweenCallback onStart, onComplete;
        internal Func<Action<float>> setup;
        Action<float> apply;

        /// <summary>Advances the tween; true once it has finished.</summary>
        internal virtual bool Step(float dt)
        {
            if (killed) return true;
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return false;
                dt = -delay;
                started = true;
                onStart?.Invoke();
                apply = setup?.Invoke();
            }
            elapsed += dt;
            bool loopDone = elapsed >= duration;
            float t = duration <= 0 ? 1f : Math.Min(1f, elapsed / duration);
            bool backwards = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
            apply?.Invoke(backwards ? 1f - t : t);
            if (!loopDone) return false;
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                elapsed = duration > 0 ? elapsed - duration : 0;
                return false;
            }
            Complete();
            return true;
        }

        internal void Complete()
        {
            if (killed) return;
            killed = true;
            onComplete?.Invoke();
        }

        internal void Finish()
        {
            if (!started) { apply = setup?.Invoke(); started = true; }
            apply?.Invoke(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
            Complete();
        }
    }

    public class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int current;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            parts.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) { return Append(new Tween { duration = interval }); }

        /// <summary>
        /// SetLoops has no effect on a sequence here, because this Step never counts loops and
        /// completes once its last part finishes, whereas DOTween repeats a looping sequence the
        /// same way it repeats a tween.
        /// </summary>
        internal override bool Step(float dt)
        {
            if (killed) return true;
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return false;
                started = true;
                onStart?.Invoke();
            }
            while (current < parts.Count && parts[current].Step(dt)) { current++; dt = 0; }
            if (current < parts.Count) return false;
            Complete();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween { tweens.Add(tween); return tween; }

        internal static Tweener Make(object target, float duration, Func<Action<float>> setup)
        {
            return Add(new Tweener { target = target, duration = duration, setup = setup });
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(null, duration, () => { Color from = getter(); return t => setter(Color.Lerp(from, endValue, t)); });
        }

        internal static void Step(float scaled, float unscaled)
        {
            foreach (var t in tweens.ToArray())
                if (t.Step(t.unscaled ? unscaled : scaled)) tweens.Remove(t);
        }

        internal static int Kill(object target, bool complete)
        {
            int killed = 0;
            foreach (var t in tweens.ToArray())
                if (t.target == target)
                {
                    tweens.Remove(t);
                    if (complete) t.Finish(); else t.killed = true;
                    killed++;
                }
            return killed;
        }

        internal static void KillAll()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease argument is dropped and the tween stays linear, whereas DOTween reshapes its
        /// progress along the chosen curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return DOTween.Make(target, duration, () =>
            {
                Vector3 from = get(), to = end(from);
                return t => set(Vector3.Lerp(from, to, t));
            });
        }

        static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return DOTween.Make(target, duration, () => { float from = get(); return t => set(from + (end - from) * t); });
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            return Vector(tr, duration, () => tr.localScale, v => tr.localScale = v, _ => endValue);
        }
        public static Tweener DOScale(this Transform tr, float endValue, float duration)
        {
            return tr.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleX(this Transform tr, float endValue, float duration)
        {
            return Vector(tr, duration, () => tr.localScale, v => tr.localScale = v, f => new Vector3(endValue, f.y, f.z));
        }
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration)
        {
            return Vector(tr, duration, () => tr.position, v => tr.position = v, _ => endValue);
        }
        public static Tweener DOLocalMoveX(this Transform tr, float endValue, float duration)
        {
            return Vector(tr, duration, () => tr.localPosition, v => tr.localPosition = v, f => new Vector3(endValue, f.y, f.z));
        }
        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration)
        {
            return Vector(tr, duration, () => tr.localPosition, v => tr.localPosition = v, f => new Vector3(f.x, endValue, f.z));
        }
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
        {
            return Vector(tr, duration, () => tr.eulerAngles, v => tr.eulerAngles = v, _ => endValue);
        }
        /// <summary>Swings around the start rotation, dying down, and ends where it began.</summary>
        public static Tweener DOShakeRotation(this Transform tr, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOTween.Make(tr, duration, () =>
            {
                Vector3 from = tr.eulerAngles;
                // Follows a fixed sine whose swing shrinks linearly, with vibrato giving the
                // number of half swings. The randomness and fadeOut arguments are ignored, whereas
                // DOTween's shake picks random directions within randomness on each swing.
                return t => tr.eulerAngles = from + strength * ((float)Math.Sin(t * vibrato * Math.PI) * (1 - t));
            });
        }
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static Tweener DOFieldOfView(this Camera camera, float endValue, float duration)
        {
            return Float(camera, duration, () => camera.fieldOfView, v => camera.fieldOfView = v, endValue);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Float(g, duration, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValue);
        }
        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            return Float(group, duration, () => group.alpha, a => group.alpha = a, endValue);
        }
        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return Float(image, duration, () => image.fillAmount, v => image.fillAmount = Mathf.Clamp01(v), endValue);
        }
        /// <summary>Types the new text in, character by character.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration)
        {
            return DOTween.Make(text, duration, () => t => text.text = endValue.Substring(0, (int)Math.Round(endValue.Length * t)));
        }

        public static Tweener DOAnchorPosX(this RectTransform rt, float endValue, float duration)
        {
            return Vector(rt, duration, () => rt.anchoredPosition, v => rt.anchoredPosition = v, f => new Vector3(endValue, f.y));
        }
        public static Tweener DOAnchorPosY(this RectTransform rt, float endValue, float duration)
        {
            return Vector(rt, duration, () => rt.anchoredPosition, v => rt.anchoredPosition = v, f => new Vector3(f.x, endValue));
        }
        public static Tweener DOSizeDelta(this RectTransform rt, Vector2 endValue, float duration)
        {
            return Vector(rt, duration, () => rt.sizeDelta, v => rt.sizeDelta = v, _ => endValue);
        }

        public static Tweener DOOffset(this Material material, Vector2 endValue, float duration)
        {
            return Vector(material, duration, () => material.mainTextureOffset, v => material.mainTextureOffset = v, _ => endValue);
        }
    }

    /// <summary>DOTween Pro's designed animation: here a scale tween to endValue.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValue = Vector3.one;
        public float duration = 1f;

        /// <summary>
        /// Each call starts a new scale tween with none of the delay, ease, loops or callbacks set
        /// on the component, while DOTween Pro's DOTweenAnimation plays its one configured tween
        /// with those settings.
        /// </summary>
        public void DOPlayForward() { transform.DOScale(endValue, duration); }
    }
}
