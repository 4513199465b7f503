// Stands in for UnityEngine.Animator: keeps its parameters and the state each layer was last told to play; no animation is evaluated,
// but the clip of the state it plays (the controller's first clip on enable, or the clip named by Play) runs once in time, and the
// events keyed in it call their methods on the animator's object when they are reached.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        float m_speed = 1f;
        bool m_applyRootMotion;

        [NonSerialized] readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<int, AnimatorStateInfo> m_states = new Dictionary<int, AnimatorStateInfo>();
        [NonSerialized] AnimationClip m_clip;
        [NonSerialized] float m_clipTime;

        public float speed { get { return m_speed; } set { m_speed = value; } }
        public bool applyRootMotion { get { return m_applyRootMotion; } set { m_applyRootMotion = value; } }

        // layer -1 means the first layer that has the state; with no controller graph that is layer 0
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_states[Math.Max(layer, 0)] = new AnimatorStateInfo(stateName, NameHash(stateName));
            PlayClip(Array.Find(Clips, c => c.name == stateName));
        }

        AnimationClip[] Clips { get { return runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0]; } }

        void PlayClip(AnimationClip clip)
        {
            m_clip = clip;
            m_clipTime = 0f;
        }

        // the default state: the controller's first clip
        void OnEnable() { PlayClip(Clips.Length > 0 ? Clips[0] : null); }

        void Update()
        {
            if (m_clip == null) return;
            float from = m_clipTime;
            m_clipTime += Time.deltaTime * m_speed;
            AnimationClip clip = m_clip;
            foreach (AnimationEvent e in clip.events)
                if (e.time >= from && (e.time < m_clipTime || m_clipTime >= clip.length && e.time <= clip.length))
                    gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
            if (m_clipTime >= clip.length && m_clip == clip) m_clip = null;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_states[Math.Max(layer, 0)] = new AnimatorStateInfo(null, stateNameHash);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            if (m_states.TryGetValue(layerIndex, out info)) return info;
            return new AnimatorStateInfo("", 0);
        }

        // whether the first layer is in the named state
        public bool IsCurrentState(string stateName)
        {
            return GetCurrentAnimatorStateInfo(0).IsName(stateName);
        }

        public void SetBool(string name, bool value) { m_bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools.TryGetValue(name, out value) && value;
        }

        // a trigger is used by a transition of the controller; there is no controller graph here
        public void SetTrigger(string name) { }

        // the engine's name hash (CRC-32 of the name)
        internal static int NameHash(string name)
        {
            if (name == null) return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (char ch in name)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }
    }
}
