// Stand-in for DG.Tweening.TweenSettingsExtensions (DOTween's settings and sequence building), written from the game's calls.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Only Normal and Late exist in this stub's UpdateType; DOTween also has Fixed and Manual.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            t.updateType = updateType;
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Insert(s.duration, t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s.Locked || t.parent != null)
            {
                return s;
            }
            t.parent = s;
            s.items.Add(new Sequence.Item { at = atPosition, tween = t });
            s.duration = Math.Max(s.duration, atPosition + t.duration);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (!s.Locked)
            {
                s.duration += interval;
            }
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (!s.Locked)
            {
                foreach (Sequence.Item item in s.items)
                {
                    item.at += interval;
                }
                s.duration += interval;
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (!s.Locked)
            {
                s.items.Add(new Sequence.Item { at = s.duration, callback = callback });
            }
            return s;
        }
    }
}
