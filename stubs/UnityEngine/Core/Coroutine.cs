// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction and AsyncOperation (Unity engine), written from the game's calls.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal bool endOfFrame;
        internal double resumeAt;
        internal int lastStepFrame;
        internal Coroutine continuation;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A coroutine yielding one resumes once keepWaiting is false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    // A coroutine yielding one resumes once isDone is true; whoever creates it drives it.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; set; }
        public float progress { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}
