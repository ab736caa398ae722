// Stand-in for DOTween's tween types (DG.Tweening.Tween, Tweener, Sequence, TweenCallback, UpdateType), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum UpdateType
    {
        Normal,
        Late
    }

    /// <summary>
    /// A tween runs on the simulated clock from the frame after it was created: Normal tweens after
    /// Update (Engine.AfterUpdate), Late ones after LateUpdate (Engine.AfterLateUpdate). Values move
    /// linearly; a completed or killed tween is dropped.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal float position;
        internal bool started;
        internal bool finished;
        internal bool backwards;
        internal bool independentUpdate;
        internal int createdFrame;
        internal UpdateType updateType = UpdateType.Normal;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        // Moves to a position (0..duration), setting values and firing the callbacks passed on the way.
        internal abstract void Goto(float to);

        internal virtual bool TargetDestroyed { get { return false; } }

        internal void CompleteNow()
        {
            Goto(duration);
            if (!finished)
            {
                finished = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal void Step(float deltaTime)
        {
            if (TargetDestroyed)
            {
                finished = true;
            }
            else if (backwards)
            {
                Goto(Math.Max(position - deltaTime, 0f));
                // Back at the start: it stops there, without OnComplete.
                finished |= position <= 0f;
            }
            else if (position + deltaTime >= duration)
            {
                CompleteNow();
            }
            else
            {
                Goto(position + deltaTime);
            }
        }
    }

    /// <summary>A tween of one value of one target, read when the tween starts.</summary>
    public class Tweener : Tween
    {
        internal readonly UnityEngine.Object target;
        private readonly Action _readStart;
        private readonly Action<float> _apply;

        internal Tweener(UnityEngine.Object target, float duration, Action readStart, Action<float> apply)
        {
            this.target = target;
            this.duration = Math.Max(duration, 0f);
            _readStart = readStart;
            _apply = apply;
        }

        internal override bool TargetDestroyed { get { return target == null; } }

        internal override void Goto(float to)
        {
            if (target == null)
            {
                return;
            }
            if (!started)
            {
                started = true;
                _readStart();
            }
            position = to;
            _apply(duration > 0f ? Math.Min(to / duration, 1f) : 1f);
        }
    }

    /// <summary>
    /// Tweens and callbacks placed on a timeline. Once it has started, nothing more can be added:
    /// a tween given to it then plays on its own.
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool done;
        }

        internal readonly List<Item> items = new List<Item>();

        internal bool Locked { get { return started || finished; } }

        internal override void Goto(float to)
        {
            started = true;
            if (to < position)
            {
                position = to;
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item item = items[i];
                    if (item.tween != null && item.tween.started)
                    {
                        item.tween.Goto(Math.Clamp(to - item.at, 0f, item.tween.duration));
                    }
                }
                return;
            }
            position = to;
            // Items reached by now, in the order of their times: a callback at its time, a tween at
            // its end when it ends by now, else at the current time.
            List<Item> due = items.Where(item => !item.done && item.at <= to)
                .OrderBy(item => item.tween == null ? item.at : Math.Min(item.at + item.tween.duration, to))
                .ToList();
            foreach (Item item in due)
            {
                if (finished)
                {
                    return;
                }
                if (item.done)
                {
                    continue;
                }
                if (item.tween == null)
                {
                    item.done = true;
                    item.callback();
                }
                else if (to - item.at >= item.tween.duration)
                {
                    item.done = true;
                    item.tween.Goto(item.tween.duration);
                    if (item.tween.onComplete != null)
                    {
                        item.tween.onComplete();
                    }
                }
                else
                {
                    item.tween.Goto(to - item.at);
                }
            }
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static int _lastFrame;

        static TweenManager()
        {
            Engine.AfterUpdate += () => _Update(UpdateType.Normal);
            Engine.AfterLateUpdate += () => _Update(UpdateType.Late);
        }

        internal static void Add(Tween tween)
        {
            _DropAfterReset();
            tween.createdFrame = Time.frameCount;
            active.Add(tween);
        }

        // The clock going back means Engine.Reset ran: the tweens of before are dropped.
        private static void _DropAfterReset()
        {
            if (Time.frameCount < _lastFrame)
            {
                active.Clear();
            }
            _lastFrame = Time.frameCount;
        }

        private static void _Update(UpdateType updateType)
        {
            _DropAfterReset();
            foreach (Tween tween in active.ToArray())
            {
                if (!tween.finished && tween.parent == null && tween.updateType == updateType && tween.createdFrame != Time.frameCount)
                {
                    tween.Step(tween.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            active.RemoveAll(tween => tween.finished || tween.parent != null);
        }
    }
}
