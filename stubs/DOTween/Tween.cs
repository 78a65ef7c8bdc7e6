// Replaces DOTween's tween core (Tween, Tweener, Sequence, Ease), driven by the engine stand-in's PlayerLoop.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eight eases exist here, while DOTween's Ease has many more, such as Linear.
    /// </summary>
    public enum Ease { OutQuad, InQuad, InCubic, InQuart, InSine, OutCubic, OutQuart, OutQuint }

    public abstract class Tween
    {
        static readonly List<Tween> active = new List<Tween>();

        static Tween()
        {
            PlayerLoop.onLateUpdate += LateUpdate;
            PlayerLoop.onReset += Reset;
        }

        readonly UnityEngine.Object target;
        readonly TaskCompletionSource done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        Action onComplete;
        double delay, elapsed;
        bool started;
        internal bool over, killed, relative;
        internal Ease ease = Ease.OutQuad;

        internal Tween(UnityEngine.Object target)
        {
            this.target = target;
            active.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetRelative(bool isRelative = true) { relative = isRelative; return this; }
        /// <summary>
        /// Ignores its argument: every tween here leaves the active list once over, while in
        /// DOTween SetAutoKill(false) keeps a finished tween for reuse.
        /// </summary>
        public Tween SetAutoKill(bool autoKillOnCompletion = true) => this;
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        // Completes when the tween finishes, is killed or loses its target.
        public Task WaitForCompletion(bool returnCustomYieldInstruction = false) => done.Task;

        // Called once when the delay is over: reads the start value.
        protected virtual void Begin()
        {
        }

        // Moves to `time` seconds after the delay; true once at the end.
        protected abstract bool Step(double time);

        // Runs the tween at `time` seconds after it was created or inserted; true once it is over.
        internal bool Run(double time)
        {
            if (!over)
            {
                if (target is not null && target == null)
                {
                    Kill();
                }
                else if (time >= delay)
                {
                    if (!started)
                    {
                        started = true;
                        Begin();
                    }
                    if (Step(time - delay) && !over)
                    {
                        over = true;
                        try { onComplete?.Invoke(); }
                        finally { done.TrySetResult(); }
                    }
                }
            }
            return over;
        }

        /// <summary>
        /// Internal here, so game code cannot kill a tween, while DOTween's Kill is public and can
        /// complete the tween first.
        /// </summary>
        internal void Kill()
        {
            if (over) return;
            over = killed = true;
            done.TrySetResult();
        }

        internal static void Unregister(Tween t) => active.Remove(t);

        /// <summary>
        /// Steps tweens in the player loop's late update, where DOTween by default updates in
        /// Update.
        /// </summary>
        static void LateUpdate()
        {
            double dt = Time.deltaTime;
            Exception error = null;
            foreach (var t in active.ToArray())
            {
                try
                {
                    t.Run(t.elapsed += dt);
                }
                catch (Exception e)
                {
                    t.Kill();
                    error ??= e;
                }
            }
            active.RemoveAll(t => t.over);
            if (error != null) ExceptionDispatchInfo.Throw(error);
        }

        static void Reset()
        {
            foreach (var t in active) t.Kill();
            active.Clear();
        }
    }

    public sealed class Tweener : Tween
    {
        readonly float duration;
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;

        // begin(isRelative) reads the start value and gives the setter for an eased progress 0..1.
        internal Tweener(UnityEngine.Object target, float duration, Func<bool, Action<float>> begin) : base(target)
        {
            this.duration = duration;
            this.begin = begin;
        }

        protected override void Begin() => apply = begin(relative);

        protected override bool Step(double time)
        {
            float t = duration > 0 ? (float)Math.Min(1, time / duration) : 1f;
            apply(t >= 1 ? 1 : Evaluate(ease, t));
            return t >= 1;
        }

        static float Evaluate(Ease ease, float t) => ease switch
        {
            Ease.InQuad => t * t,
            Ease.InCubic => t * t * t,
            Ease.InQuart => t * t * t * t,
            Ease.InSine => 1 - MathF.Cos(t * MathF.PI / 2),
            Ease.OutCubic => 1 - MathF.Pow(1 - t, 3),
            Ease.OutQuart => 1 - MathF.Pow(1 - t, 4),
            Ease.OutQuint => 1 - MathF.Pow(1 - t, 5),
            _ => 1 - (1 - t) * (1 - t),
        };
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() : base(null)
        {
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            Unregister(t);
            items.Add((atPosition, t));
            return this;
        }

        // Over when every inserted tween is; a tween losing its target kills the whole sequence.
        protected override bool Step(double time)
        {
            bool all = true;
            foreach (var (at, t) in items)
            {
                all &= t.Run(time - at);
                if (t.killed)
                {
                    Kill();
                    return false;
                }
            }
            return all;
        }
    }
}
