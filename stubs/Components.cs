// Stand-in for the Unity engine's Animator, ParticleSystem, Sprite, VideoPlayer and the XR
// TrackedPoseDriver: they keep the state the scripts set and read; nothing is drawn or tracked.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private AnimatorStateInfo state;

        /// <summary>
        /// Records the state as playing from the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = new AnimatorStateInfo(stateName, normalizedTime);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    /// <summary>
    /// Particles live from Play until main.duration has passed, unless cleared.
    /// </summary>
    public class ParticleSystem : Component
    {
        [SerializeField]
        private float duration = 5f;
        private bool playing;
        private double aliveUntil;

        public MainModule main => new MainModule(this);

        public bool isPlaying => playing && IsAlive(true);

        public void Play()
        {
            playing = true;
            aliveUntil = Engine.Now + duration;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Clear()
        {
            aliveUntil = Engine.Now;
        }

        public bool IsAlive(bool withChildren)
        {
            return Engine.Now < aliveUntil;
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// No video is decoded; Play only marks it as playing.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}

namespace UnityEngine.SpatialTracking
{
    /// <summary>
    /// The headset is a device; while enabled the driver would move its object, here it does nothing.
    /// </summary>
    public class TrackedPoseDriver : MonoBehaviour
    {
    }
}
