// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI module's ones), written from the game's calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut tweens one value of its target (the component it is called on) from the value
    /// the target has when the tween starts.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Every shortcut here moves linearly from start to end, where DOTween's default ease is
        /// OutQuad, so timings match DOTween but intermediate values do not.
        /// </summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, t => target.alpha = Mathf.Lerp(from, endValue, t));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color color = target.color;
                color.a = Mathf.Lerp(from, endValue, t);
                target.color = color;
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.volume, t => target.volume = Mathf.Lerp(from, endValue, t));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default(Color);
            return new Tweener(target, duration, () => from = target.color, t => target.color = Color.Lerp(from, endValue, t));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.fillAmount, t => target.fillAmount = Mathf.Lerp(from, endValue, t));
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.value, t => target.value = Mathf.Lerp(from, endValue, t));
        }

        /// <summary>The new text is typed out: its first characters show as time goes.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            // The substring counts rich-text tag characters like any others, so a tag can show
            // half typed; DOTween's DOText has rich text enabled by default and skips over tags.
            return new Tweener(target, duration, () => { }, t => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * t)));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default(Vector2);
            return new Tweener(target, duration, () => from = target.anchoredPosition, t =>
            {
                Vector2 value = Vector2.Lerp(from, endValue, t);
                target.anchoredPosition = snapping ? new Vector2((float)Math.Round(value.x), (float)Math.Round(value.y)) : value;
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.position, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 position = target.localPosition;
                position.y = snapping ? (float)Math.Round(Mathf.Lerp(from, endValue, t)) : Mathf.Lerp(from, endValue, t);
                target.localPosition = position;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        /// <summary>Each angle turns the short way round to its target.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = target.localEulerAngles, t => target.localEulerAngles = t >= 1f ? endValue
                : new Vector3(from.x + _ShortTurn(from.x, endValue.x) * t, from.y + _ShortTurn(from.y, endValue.y) * t, from.z + _ShortTurn(from.z, endValue.z) * t));
        }

        /// <summary>Kills the running tweens of this target (not those inside a Sequence).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween tween in TweenManager.active.ToArray())
            {
                Tweener tweener = tween as Tweener;
                if (tweener != null && !tweener.finished && tweener.parent == null && ReferenceEquals(tweener.target, target))
                {
                    tweener.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }

        private static float _ShortTurn(float from, float to)
        {
            float turn = (to - from) % 360f;
            return turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
        }
    }
}
