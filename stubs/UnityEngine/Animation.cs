// Stand-in for the Unity engine: Animation (legacy), AnimationState, AnimationClip, Animator and
// AnimatorStateInfo, state only. There is no art here, so every clip is a blank one of length 0: a
// state asked by name is made on demand, a played clip is over at once (IsPlaying is false and an
// Animator's normalizedTime is 1), and the speeds and Animator states the game sets are kept.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get { return 0f; } }
    }

    public sealed class AnimationState
    {
        internal AnimationState(string name)
        {
            clip = new AnimationClip();
            clip.name = name;
        }

        public AnimationClip clip { get; private set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_states.TryGetValue(name, out s))
                {
                    s = new AnimationState(name);
                    m_states[name] = s;
                }
                return s;
            }
        }

        public bool Play() { return clip != null; }
        public bool Play(string animation) { return this[animation] != null; }
        public void CrossFade(string animation) { Play(animation); }
        public AnimationState PlayQueued(string animation) { return this[animation]; }
        public bool IsPlaying(string name) { return false; }
        public void Stop() { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states.Values).GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get { return 1f; } }
    }

    public struct AnimationInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        string m_state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The state played last, else the controller's (its default state).</summary>
        string State
        {
            get
            {
                if (m_state != null) return m_state;
                return runtimeAnimatorController != null ? runtimeAnimatorController.name : null;
            }
        }

        public void Play(string stateName) { m_state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { m_state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            if (State == null) return new AnimationInfo[0];
            AnimationInfo info = new AnimationInfo();
            info.clip = new AnimationClip();
            info.clip.name = State;
            return new AnimationInfo[] { info };
        }

        /// <summary>Advances the animator by deltaTime: with blank clips there is nothing to advance.</summary>
        public void Update(float deltaTime) { }
    }
}
