// Stand-in for UnityEngine.Animator, AnimatorStateInfo and ParticleSystem (Unity engine), written from the game's calls.
namespace UnityEngine
{
    // An animator's controller and clips are art, which is missing: it has no states, so the
    // current state has no name and no length, and parameters change nothing.
    public struct AnimatorStateInfo
    {
        public float length;

        public bool IsName(string name)
        {
            return false;
        }
    }

    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    // Particles are not simulated.
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
