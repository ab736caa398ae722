// Stand-in for UnityEngine.Time (Unity engine), written from the game's calls: a simulated clock
// that Engine.Frame advances.
namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        internal static double unscaledNow;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        // One frame: 1 / Application.targetFrameRate seconds (30 frames a second when unset).
        internal static void Advance()
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            unscaledDeltaTime = 1f / rate;
            deltaTime = unscaledDeltaTime * timeScale;
            now += deltaTime;
            unscaledNow += unscaledDeltaTime;
            frameCount++;
        }

        internal static void ResetClock()
        {
            now = unscaledNow = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
