// Stand-in for Unity's animation: the legacy Animation, AnimationState, WrapMode, and the Animator.
// Nothing moves. A legacy state plays for its clip's length (states the object doesn't hold get a 1 s clip);
// an Animator returns the parameters set on it, and knows one state machine: setting the int "Interaction"
// takes it out of the idle state for a while, and that animation drives the curve "Moving" while it plays.
using System.Collections.Generic;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2 }

    public class AnimationState
    {
        internal bool playing;

        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public AnimationClip clip { get; }
        public float length { get { return clip.length; } }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
    }

    public class Animation : Behaviour, ITick
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values) if (s.playing) return true;
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                if (states.TryGetValue(name, out AnimationState state)) return state;
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                return states[name] = new AnimationState(c);
            }
        }

        // plays the state alone; one that is playing already goes on from where it is
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in states.Values) if (s != state) Stop(s);
            state.playing = true;
            return true;
        }

        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop() { foreach (AnimationState s in states.Values) Stop(s); }

        static void Stop(AnimationState s)
        {
            s.playing = false;
            s.time = 0f;
        }

        void ITick.Tick()
        {
            foreach (AnimationState s in states.Values)
            {
                if (!s.playing) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.time < s.length - 1e-5f) continue;
                if (s.wrapMode == WrapMode.Loop && s.length > 0f) s.time %= s.length;
                else Stop(s);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int nameHash) { this.nameHash = nameHash; }

        public int nameHash { get; }
    }

    public class Animator : Behaviour, ITick
    {
        const float TransitionTime = 0.1f, InteractionTime = 1f;
        static readonly int idleState = StringToHash("BasicMovement.Idle_Simple");
        static readonly int interactionState = StringToHash("BasicMovement.Interaction");

        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        float transitionLeft = TransitionTime, interactionLeft;

        public float speed { get; set; } = 1f;

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(interactionLeft > 0f ? interactionState : idleState);
        }

        public bool IsInTransition(int layerIndex) { return false; }

        // a CRC-32 of the name: stable across runs
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        // while "Interaction" is non-zero the idle state goes over (after a short transition, during which
        // the current state is still idle) into an interaction state that lasts a fixed time, then back; its
        // animation's curve "Moving" is 1 while it plays and 0 again in idle
        void ITick.Tick()
        {
            float step = Time.deltaTime * speed;
            if (interactionLeft > 0f)
            {
                interactionLeft -= step;
                if (interactionLeft <= 0f) SetFloat("Moving", 0f);
                return;
            }
            if (GetInteger("Interaction") == 0) { transitionLeft = TransitionTime; return; }
            transitionLeft -= step;
            if (transitionLeft > 1e-5f) return;
            interactionLeft = InteractionTime;
            SetFloat("Moving", 1f);
            transitionLeft = TransitionTime;
        }
    }
}
