// Stand-in for the DOTween tweening plug-in (DG.Tweening and the few Core/Plugins types that appear in its
// signatures), written from the game's calls. It runs for real: every tween lives in one static list and is advanced
// by the engine's frame clock (Engine.Updated / Engine.FixedUpdated, dropped on Engine.Resetting). It supports delay,
// the eases the game uses, Restart/Yoyo/Incremental loops, speed-based durations, independent (unscaled) and fixed
// updates, OnStart/OnUpdate/OnStepComplete/OnComplete, kill by tween or by target (optionally completing first),
// Restart, snapping, the transform/renderer/UI shortcuts the game calls and linear local paths.
// It does not have sequences, pausing, Goto/rewind/reverse, From tweens, ids, recycling, path orientation, curved
// paths, custom ease curves or the DOTween settings (safe mode is always on: a tween whose target was destroyed is
// dropped silently). Completing a tween with infinite loops does nothing, so Kill(true) just kills it, as in DOTween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, InOutSine, InQuad, OutQuad, OutQuart, OutCirc, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathMode { Full3D, TopDown2D }
    public enum PathType { Linear }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd }
    public enum UpdateType { Normal, Fixed }

    /// <summary>
    /// A running tween: the clock (delay, loops, ease, callbacks) lives here; what it animates is up to the subclass.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, waited, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, independent, started, killed;
        internal UpdateType updateType = UpdateType.Normal;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

        /// <summary>Reads the start values from the target (called once, when the delay is over).</summary>
        internal abstract void Capture();
        /// <summary>How far the tween goes, for speed-based durations.</summary>
        internal abstract float Distance();
        /// <summary>Writes the value at eased position e within a loop, plus n whole changes (Incremental loops).</summary>
        internal abstract void Write(float e, int n);

        bool TargetGone => target is UnityEngine.Object o && o == null;

        void Begin()
        {
            started = true;
            Capture();
            if (speedBased) duration = duration > 0f ? Distance() / duration : 0f;
            DOTween.Call(onStart);
        }

        void Render(int loop, float t)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            Write(Easing.Evaluate(ease, back ? 1f - t : t), loopType == LoopType.Incremental ? loop : 0);
        }

        /// <summary>Moves the clock on by dt seconds and fires the callbacks that are due.</summary>
        internal void Advance(float dt)
        {
            if (TargetGone) { Kill(false); return; }
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay - 1e-5f) return;
                dt = Math.Max(0f, waited - delay);
                waited = delay;
            }
            if (!started) { Begin(); if (killed) return; }

            elapsed += dt;
            int steps = 0;
            bool finished = false;
            while (elapsed >= duration - 1e-5f)
            {
                if (loops >= 0 && completedLoops + 1 >= loops) { finished = true; break; }
                elapsed = Math.Max(0f, elapsed - duration);
                completedLoops++;
                steps++;
                if (duration <= 0f) break;
            }
            if (finished) Render(completedLoops, 1f);
            else Render(completedLoops, duration > 0f ? elapsed / duration : 0f);

            DOTween.Call(onUpdate);
            for (int i = 0; i < steps && !killed; i++) DOTween.Call(onStepComplete);
            if (!finished || killed) return;
            completedLoops++;
            DOTween.Call(onStepComplete);
            if (!killed) Finish();
        }

        /// <summary>Jumps to the final value (finite loops only) and fires OnComplete, then the tween is gone.</summary>
        void Complete()
        {
            if (loops < 0 || TargetGone) return;
            waited = delay;
            if (!started) { Begin(); if (killed) return; }
            completedLoops = loops;
            Render(loops - 1, 1f);
            Finish();
        }

        void Finish()
        {
            Remove();
            DOTween.Call(onComplete);
        }

        void Remove()
        {
            killed = true;
            DOTween.tweens.Remove(this);
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete) Complete();
            if (!killed) Remove();
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (killed) return;
            if (changeDelayTo >= 0f) delay = changeDelayTo;
            waited = includeDelay ? 0f : delay;
            elapsed = 0f;
            completedLoops = 0;
            if (started && !TargetGone) Render(0, 0f);
        }
    }

    /// <summary>A tween of one value of one target; the shortcuts fill in how to read, measure and write it.</summary>
    public class Tweener : Tween
    {
        internal Action capture;
        internal Func<float> distance;
        internal Action<float, int> write;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        internal override void Capture() { capture?.Invoke(); }
        internal override float Distance() => distance == null ? 0f : distance();
        internal override void Write(float e, int n) { write?.Invoke(e, n); }
    }

    /// <summary>The tween list and the engine hooks; Kill by target.</summary>
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Updated += () => Tick(UpdateType.Normal);
            Engine.FixedUpdated += () => Tick(UpdateType.Fixed);
            Engine.Resetting += () =>
            {
                foreach (Tween t in tweens) t.killed = true;
                tweens.Clear();
            };
        }

        /// <summary>Kills every tween of that target, first completing it when asked; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            if (ReferenceEquals(target, null)) return 0;
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                count++;
            }
            return count;
        }

        /// <summary>Whether a tween of that target is alive.</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) =>
            tweens.Exists(t => !t.killed && ReferenceEquals(t.target, targetOrId));

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        /// <summary>Runs the tweens of one update type; tweens made or killed meanwhile take effect at once.</summary>
        static void Tick(UpdateType type)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.updateType != type) continue;
                // Inside FixedUpdated the engine's deltaTime already is the fixed step.
                float dt = type == UpdateType.Fixed ? Time.deltaTime : t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
                try { t.Advance(dt); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill(false);
                }
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.OutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
                case Ease.OutCirc: { float u = t - 1f; return (float)Math.Sqrt(Math.Max(0f, 1f - u * u)); }
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                default: return t;
            }
        }
    }

    /// <summary>Builders shared by the shortcuts: a value read when the tween starts and lerped towards an end.</summary>
    static class Make
    {
        static float Round(float f) => (float)Math.Round(f);

        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping)
        {
            Vector3 start = default(Vector3);
            var t = new Tweener(target, duration);
            t.capture = () => start = get();
            t.distance = () => Vector3.Distance(start, end);
            t.write = (e, n) =>
            {
                Vector3 v = start + (end - start) * (e + n);
                set(snapping ? new Vector3(Round(v.x), Round(v.y), Round(v.z)) : v);
            };
            return DOTween.Add(t);
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration, bool snapping)
        {
            float start = 0f;
            var t = new Tweener(target, duration);
            t.capture = () => start = get();
            t.distance = () => Math.Abs(end - start);
            t.write = (e, n) =>
            {
                float v = start + (end - start) * (e + n);
                set(snapping ? Round(v) : v);
            };
            return DOTween.Add(t);
        }

        /// <summary>One axis of a vector; the other axes are read live at each write.</summary>
        internal static Tweener Axis(object target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration, bool snapping) =>
            Float(target, () => get()[axis], f => { Vector3 v = get(); v[axis] = f; set(v); }, end, duration, snapping);

        internal static Tweener Color(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color start = default(Color);
            var t = new Tweener(target, duration);
            t.capture = () => start = get();
            t.distance = () => Math.Max(Math.Max(Math.Abs(end.r - start.r), Math.Abs(end.g - start.g)),
                Math.Max(Math.Abs(end.b - start.b), Math.Abs(end.a - start.a)));
            t.write = (e, n) => set(UnityEngine.Color.LerpUnclamped(start, end, e + n));
            return DOTween.Add(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make.Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make.Axis(target, () => target.position, v => target.position = v, 0, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make.Axis(target, () => target.position, v => target.position = v, 1, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make.Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make.Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make.Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Make.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Make.Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration, false);

        /// <summary>
        /// Fast: the shortest way to the target angles; FastBeyond360: the whole difference (0 to 720 spins twice);
        /// WorldAxisAdd: turns by endValue about the world axes on top of the start rotation.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default(Vector3), change = default(Vector3);
            Quaternion startRotation = Quaternion.identity;
            var t = new Tweener(target, duration);
            t.capture = () =>
            {
                startRotation = target.rotation;
                start = target.eulerAngles;
                change = mode == RotateMode.WorldAxisAdd ? endValue : endValue - start;
                if (mode == RotateMode.Fast)
                    for (int i = 0; i < 3; i++)
                    {
                        float d = Mathf.Repeat(change[i], 360f);
                        change[i] = d > 180f ? d - 360f : d;
                    }
            };
            t.distance = () => change.magnitude;
            t.write = (e, n) =>
            {
                if (mode == RotateMode.WorldAxisAdd) target.rotation = Quaternion.Euler(change * (e + n)) * startRotation;
                else target.eulerAngles = start + change * (e + n);
            };
            return DOTween.Add(t);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            Make.Color(target, () => target.color, c => target.color = c, endValue, duration);

        /// <summary>
        /// Moves through the waypoints in local space, starting from the local position when the tween starts, at
        /// constant speed along straight segments. Only linear paths; the mode, resolution and gizmo are ignored.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] waypoints = (Vector3[])path.Clone();
            var t = new TweenerCore<Vector3, Path, PathOptions>(target, duration);
            t.capture = () => t.changeValue = new Path(target.localPosition, waypoints, t.plugOptions.closePath);
            t.distance = () => t.changeValue.length;
            t.write = (e, n) =>
            {
                Vector3 p = t.changeValue.Evaluate(e), now = target.localPosition;
                if (t.plugOptions.lockX) p.x = now.x;
                if (t.plugOptions.lockY) p.y = now.y;
                target.localPosition = p;
            };
            return DOTween.Add(t);
        }

        /// <summary>Kills the tweens whose target is this very component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            Make.Color(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Make.Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration, false);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            Make.Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue, duration, snapping);
    }

    public static class DOVirtual
    {
        /// <summary>A tween of nothing that calls back after delay seconds, on the unscaled clock by default.</summary>
        public static Tweener DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tweener(null, delay) { ease = Ease.Linear, independent = ignoreTimeScale, onComplete = callback };
            return DOTween.Add(t);
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t?.Kill(complete); }

        /// <summary>Back to the start values and plays again (with the delay unless told otherwise).</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            t?.Restart(includeDelay, changeDelayTo);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { if (t != null) t.speedBased = isSpeedBased; return t; }

        /// <summary>loops: how many times to play, -1 forever (0 counts as 1).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Independent: on the unscaled clock, so it keeps going at timeScale 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return SetUpdate(t, UpdateType.Normal, isIndependentUpdate);
        }

        /// <summary>Fixed: advanced after each FixedUpdate pass by the fixed step.</summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t == null) return t;
            t.updateType = updateType;
            t.independent = isIndependentUpdate;
            return t;
        }

        /// <summary>closePath: one more segment back to the start; lockX/lockY: the tween leaves that axis alone.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t,
            bool closePath, bool lockX = false, bool lockY = false)
        {
            if (t == null) return t;
            t.plugOptions.closePath = closePath;
            t.plugOptions.lockX = lockX;
            t.plugOptions.lockY = lockY;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tweener with a value of type T2 (here: the path) and plug-in options; only paths use it.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal T2 changeValue;
        internal TPlugOptions plugOptions;

        internal TweenerCore(object target, float duration) : base(target, duration) { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        internal bool closePath, lockX, lockY;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A polyline from the start point through the waypoints, walked at constant speed.</summary>
    public class Path
    {
        readonly Vector3[] points;
        readonly float[] at;   // distance from the start to each point
        internal readonly float length;

        internal Path(Vector3 start, Vector3[] waypoints, bool closed)
        {
            var list = new System.Collections.Generic.List<Vector3> { start };
            list.AddRange(waypoints);
            if (closed) list.Add(start);
            points = list.ToArray();
            at = new float[points.Length];
            for (int i = 1; i < points.Length; i++) at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            length = at[points.Length - 1];
        }

        /// <summary>The point at fraction p (clamped to 0..1) of the length.</summary>
        internal Vector3 Evaluate(float p)
        {
            if (length <= 0f) return points[points.Length - 1];
            float d = Mathf.Clamp01(p) * length;
            for (int i = 1; i < points.Length; i++)
            {
                if (d > at[i] && i < points.Length - 1) continue;
                float seg = at[i] - at[i - 1];
                return seg <= 0f ? points[i] : Vector3.LerpUnclamped(points[i - 1], points[i], (d - at[i - 1]) / seg);
            }
            return points[points.Length - 1];
        }
    }
}
