// Stand-in for DG.Tweening.TweenExtensions (DOTween's tween controls), written from the game's calls.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Jumps to the end: values set, the callbacks on the way and OnComplete fired.</summary>
        public static void Complete(this Tween t)
        {
            if (!t.finished)
            {
                t.CompleteNow();
            }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete)
            {
                t.Complete();
            }
            t.finished = true;
        }

        public static void PlayBackwards(this Tween t)
        {
            t.backwards = true;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return t.duration;
        }
    }
}
