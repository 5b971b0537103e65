// Stand-in for the DOTween tweening library (DG.Tweening): not the real library; only what the
// game's scripts call. Tweens move linearly on scaled time, driven by a script on a kept object.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear }

    public enum LoopType { Restart, Yoyo, Incremental }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public abstract class Tween
    {
        // Keeps float sums of frame times from putting an end a frame late.
        internal const float E = 1e-4f;
        internal float duration, time;
        internal int loops = 1, loopsDone;
        internal bool playing = true;
        internal Object target;

        internal Tween() => TweenDriver.Add(this);

        internal virtual bool Dead => target is not null && target == null;
        /// <summary>Goes to time t of the loop; t only grows within a loop.</summary>
        internal abstract void Seek(float t);
        internal abstract void Rewind();

        /// <summary>False once the last loop has ended.</summary>
        internal bool Advance(float dt)
        {
            for (time += dt; time + E >= duration; time -= duration)
            {
                Seek(duration);
                if (duration <= 0 || loops >= 0 && ++loopsDone >= loops)
                {
                    return false;
                }
                Rewind();
            }
            Seek(time);
            return true;
        }

        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            Rewind();
            time = loopsDone = 0;
            playing = true;
        }
    }

    public class Tweener : Tween
    {
        /// <summary>Reads the start value, at the first Seek; gives the setter of the fraction done.</summary>
        internal Func<Action<float>> begin;
        Action<float> set;

        internal override void Seek(float t) => (set ??= begin())(t + E >= duration ? 1 : Math.Max(0, t / duration));
        internal override void Rewind() => set?.Invoke(0);
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> entries = new();
        float last = -1;

        internal override bool Dead => entries.Exists(e => e.tween.Dead);

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);
        public Sequence AppendInterval(float interval) => InsertCallback(duration + interval, () => { });

        /// <summary>The callback goes in as a tween of no length that calls it on reaching its end.</summary>
        public Sequence InsertCallback(float atPosition, TweenCallback callback) =>
            Insert(atPosition, new Tweener { begin = () => p => { if (p > 0) callback(); } });

        public Sequence Insert(float atPosition, Tween t)
        {
            TweenDriver.tweens.Remove(t);
            entries.Insert(entries.FindLastIndex(e => e.at <= atPosition) + 1, (atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        /// <summary>Moves, in time order, the children that the time since the last Seek reaches.</summary>
        internal override void Seek(float now)
        {
            float from = last;
            last = now;
            foreach (var (at, tween) in entries.ToArray())
            {
                if (at <= now + E && at + tween.duration > from + E)
                {
                    tween.Seek(now - at);
                }
            }
        }

        /// <summary>Children in reverse order, so that the earliest start values win.</summary>
        internal override void Rewind()
        {
            last = -1;
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                entries[i].tween.Rewind();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>loops plays in all, -1 forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween => Set(t, () => t.loops = loops);
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => t.SetLoops(loops);
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T Play<T>(this T t) where T : Tween => Set(t, () => t.playing = true);
        public static T Pause<T>(this T t) where T : Tween => Set(t, () => t.playing = false);

        static T Set<T>(T t, Action change)
        {
            change();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this SpriteRenderer t, float endValue, float duration) =>
            To(t, duration, () => t.color.a, a => t.color.a = a, endValue);
        public static Tweener DOFade(this UnityEngine.UI.Text t, float endValue, float duration) =>
            To(t, duration, () => t.color.a, a => t.color.a = a, endValue);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            To(t, duration, () => t.localScale.y, y => t.localScale.y = y, endValue);
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            To(t, duration, () => t.position, v => t.position = v, endValue);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            To(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue);

        static Tweener To(Object target, float duration, Func<float> get, Action<float> set, float end) =>
            new Tweener { target = target, duration = duration, begin = () => { float a = get(); return p => set(a + (end - a) * p); } };
        static Tweener To(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            new Tweener { target = target, duration = duration, begin = () => { Vector3 a = get(); return p => set(a + (end - a) * p); } };
    }

    /// <summary>Advances the tweens each frame; made on first need, kept across scene loads.</summary>
    internal sealed class TweenDriver : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenDriver instance;

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenDriver>();
                DontDestroyOnLoad(instance);
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (tweens.Contains(t) && (t.Dead || t.playing && !t.Advance(Time.deltaTime)))
                {
                    tweens.Remove(t);
                }
            }
        }

        // Host.Reset destroys this object: the tweens from before go.
        void OnDestroy() => tweens.Clear();
    }
}
