// Stand-in for UnityEngine.Animator, AnimatorStateInfo, the controller an Animator plays (RuntimeAnimatorController,
// its states, clip events and transitions) and ParticleSystem (Unity engine), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // An Animator's controller is an asset made in the editor, which is missing; a prefab spec may give it
    // as data (here plain data, not an asset). Its first state is the default one; each state plays its clip once, `length` seconds long,
    // and the clip's events call their method by name on the object's MonoBehaviours (as SendMessage)
    // when it reaches their time; a trigger goes, from any state, to the state its transition names.
    [Serializable]
    public sealed class RuntimeAnimatorController
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
    }

    [Serializable]
    public sealed class AnimatorState
    {
        public string name;
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    [Serializable]
    public sealed class AnimatorTransition
    {
        public string trigger;
        public string to;
    }

    public struct AnimatorStateInfo
    {
        public float length;
        internal string name;

        public bool IsName(string name)
        {
            return name == this.name;
        }
    }

    // Without a controller there are no states: the current state has no name and no length, and
    // parameters change nothing. Bool parameters fire no transition.
    public sealed class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();
        [NonSerialized] AnimatorState state;
        [NonSerialized] float time;
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();

        static Animator()
        {
            Engine.AfterUpdate += Step;
        }

        public Animator()
        {
            all.Add(this);
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state == null ? new AnimatorStateInfo() : new AnimatorStateInfo { length = state.length, name = state.name };
        }

        // Once a frame after Update, as Unity's animation update: the enabled Animators with a
        // controller on active objects enter their default state, or the state a set trigger leads
        // to, else play on; then the events their clip passed are sent.
        static void Step()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
                if (!a.destroyed && a.isActiveAndEnabled && a.runtimeAnimatorController != null && a.runtimeAnimatorController.states.Count > 0)
                    a.Advance(a.runtimeAnimatorController);
        }

        void Advance(RuntimeAnimatorController controller)
        {
            float from = time;
            AnimatorState next = state == null ? controller.states[0] : null;
            foreach (AnimatorTransition t in controller.transitions)
                if (next == null && triggers.Remove(t.trigger))
                    next = controller.states.Find(s => s.name == t.to);
            if (next != null)
            {
                state = next;
                from = -1f;
                time = 0f;
            }
            else
                time += Time.deltaTime;
            foreach (AnimationEvent e in state.events)
                if (e.time > from && e.time <= time + 1e-4f && !destroyed && gameObject.activeInHierarchy)
                    Send(e.functionName);
        }

        void Send(string functionName)
        {
            bool received = false;
            foreach (Component c in gameObject.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Engine.CallMessage(c, functionName))
                    received = true;
            if (!received)
                Debug.LogError("AnimationEvent '" + functionName + "' on animation '" + state.name + "' has no receiver!");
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
