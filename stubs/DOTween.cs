// Stand-in for DOTween (Demigiant, namespace DG.Tweening): the tweens src/ starts, run in game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Imitates the DOTween calls the game makes: each shortcut builds a tween that advances on
    /// Engine.Stepped until it finishes or its target goes away, settings chain onto it, and
    /// DOTween.Kill stops the tweens of a target.
    /// </summary>
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InCirc,
        OutCirc
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    /// <summary>
    /// A running tween. Each one hooks Engine.Stepped while alive; it dies silently when its target is
    /// destroyed or inactive, and runs OnComplete after its last loop.
    /// </summary>
    public abstract class Tween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal Transform target;
        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal float lookAhead = -1f;
        bool killed;

        internal Tween(Transform target)
        {
            this.target = target;
            active.Add(this);
            Engine.Stepped += Step;
        }

        void Step(float deltaTime)
        {
            if (killed)
            {
                return;
            }
            // A tween whose object is inactive is killed here, unlike DOTween, where a tween on an
            // inactive object keeps playing.
            if (target as object != null && (target == null || !target.gameObject.activeInHierarchy))
            {
                Kill();
                return;
            }
            if (Advance(deltaTime) && !killed)
            {
                Kill();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal void Kill()
        {
            killed = true;
            active.Remove(this);
            Engine.Stepped -= Step;
        }

        /// <summary>Moves the tween on by deltaTime; true once it has finished.</summary>
        internal abstract bool Advance(float deltaTime);
    }

    /// <summary>
    /// A tween of one value over a duration, with loops and an ease applied to its progress.
    /// </summary>
    public class Tweener : Tween
    {
        const float Epsilon = 0.0001f;

        readonly float duration;
        readonly Action<float> setter;
        float elapsed;
        int completedLoops;

        internal Tweener(Transform target, float duration, Action<float> setter) : base(target)
        {
            this.duration = duration;
            this.setter = setter;
        }

        internal override bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (elapsed >= duration - Epsilon)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 0;
                    Apply(backwards ? 0f : 1f);
                    return true;
                }
                elapsed -= duration;
                if (loopType == LoopType.Restart)
                {
                    LoopRestarted();
                }
            }
            float progress = Mathf.Clamp01(elapsed / duration);
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                progress = 1f - progress;
            }
            Apply(Evaluate(ease, progress));
            return false;
        }

        internal virtual void Apply(float value)
        {
            setter(value);
        }

        internal virtual void LoopRestarted()
        {
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                default: return t;
            }
        }
    }

    /// <summary>
    /// DOPath's tween: constant speed along the straight segments from the start position through the
    /// points, firing OnWaypointChange(i) as point i is reached.
    /// </summary>
    class PathTweener : Tweener
    {
        readonly Vector3[] points;
        readonly float[] distances;
        int nextWaypoint;

        internal PathTweener(Transform target, Vector3[] path, float duration) : base(target, duration, null)
        {
            points = new Vector3[path.Length + 1];
            distances = new float[path.Length + 1];
            points[0] = target.position;
            for (int i = 0; i < path.Length; i++)
            {
                points[i + 1] = path[i];
                distances[i + 1] = distances[i] + Vector3.Distance(points[i], points[i + 1]);
            }
        }

        internal override void Apply(float value)
        {
            float distance = value * distances[distances.Length - 1];
            int segment = 1;
            while (segment < points.Length - 1 && distances[segment] < distance)
            {
                segment++;
            }
            Vector3 a = points[segment - 1];
            Vector3 b = points[segment];
            float length = distances[segment] - distances[segment - 1];
            float f = length > 0f ? Mathf.Clamp01((distance - distances[segment - 1]) / length) : 1f;
            target.position = a + (b - a) * f;
            // Here any lookAhead of zero or more turns the target about z to face the current
            // segment, unlike DOTween, which reads lookAhead as a fraction of the path and looks
            // at that point ahead.
            if (lookAhead >= 0f && length > 0f)
            {
                float angle = Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg;
                target.rotation = Quaternion.Euler(0f, 0f, angle);
            }
            while (nextWaypoint < points.Length - 1 && distances[nextWaypoint + 1] <= distance + 0.0001f)
            {
                int index = nextWaypoint++;
                if (onWaypointChange != null)
                {
                    onWaypointChange(index);
                }
            }
        }

        internal override void LoopRestarted()
        {
            nextWaypoint = 0;
        }
    }

    /// <summary>
    /// Intervals and callbacks that run one after another in game time.
    /// </summary>
    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        float duration;
        float elapsed;
        int next;

        internal Sequence() : base(null)
        {
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback));
            return this;
        }

        internal override bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (next < callbacks.Count && callbacks[next].Key <= elapsed + 0.0001f)
            {
                callbacks[next++].Value();
            }
            return next == callbacks.Count && elapsed >= duration - 0.0001f;
        }
    }

    /// <summary>
    /// The chained settings; each returns the tween it was called on.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Turns the path follower to its heading about z (its x axis points ahead).</summary>
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tween
        {
            t.lookAhead = lookAhead;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            t.onWaypointChange = action;
            return t;
        }
    }

    /// <summary>
    /// The Transform shortcuts src/ calls; each captures the start value when it is made.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, p => target.position = start + (endValue - start) * p);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, p =>
            {
                Vector3 position = target.position;
                position.y = start.y + (endValue - start.y) * p;
                target.position = position;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return new Tweener(target, duration, p =>
            {
                Vector3 position = target.localPosition;
                position.y = start + (endValue - start) * p;
                target.localPosition = position;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tweener(target, duration, p => target.localScale = start + (endValue - start) * p);
        }

        /// <summary>Random jitter of up to strength around the start scale, fading out, back to start at the end.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            Vector3 start = target.localScale;
            return new Tweener(target, duration, p =>
            {
                // vibrato and randomness are ignored; DOTween uses them for the number of shakes
                // and their randomness.
                float amount = strength * (1f - p);
                Vector3 jitter = new Vector3(UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount));
                target.localScale = start + jitter;
            });
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored, so a CatmullRom path
            // still runs along straight segments, unlike DOTween's curve.
            return new PathTweener(target, path, duration);
        }
    }

    /// <summary>
    /// The static entry points: Init, Sequence and Kill.
    /// </summary>
    public static class DOTween
    {
        static bool initialized;

        public static void Init(bool recycleAllByDefault, bool useSafeMode)
        {
            // Both arguments are ignored; DOTween sets its recycling and safe mode from them.
            initialized = true;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Stops the tweens of that target without OnComplete; returns how many.</summary>
        public static int Kill(object target)
        {
            List<Tween> matches = Tween.active.FindAll(t => t.target as object == target);
            foreach (Tween t in matches)
            {
                t.Kill();
            }
            return matches.Count;
        }
    }
}
