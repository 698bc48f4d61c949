// Stand-in for UnityEngine's AudioClip and AudioSource (engine not available here): no sound. A
// source plays from Play until Stop, or, unless it loops, until its clip's length of Time.time has
// passed, so idle sources can be found and reused.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Host API (not Unity, where clips come from assets): a clip of 0.5 seconds.</summary>
        public AudioClip()
        {
        }

        public float length { get { return 0.5f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;

        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                return loop || Time.time - startTime < clip.length;
            }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            playing = false;
        }
    }
}
