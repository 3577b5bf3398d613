// Part of the plain stand-in for the Unity engine: AudioSource/AudioClip that keep play state and time, with no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank clip loaded from Resources lasts one second.</summary>
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> all = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        bool playing;
        float time;

        public AudioSource() { all.Add(this); }

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = clip != null;
            time = 0f;
        }
        public void Stop() { playing = false; }

        // a clip plays until its length has passed, or on while loop is set
        internal static void Step()
        {
            all.RemoveAll(a => a.m_Destroyed);
            foreach (var a in all)
            {
                if (a.isPlaying && a.m_On)
                {
                    a.time += Time.deltaTime;
                    if (a.time >= a.clip.length)
                    {
                        a.playing = a.loop;
                        a.time -= a.clip.length;
                    }
                }
            }
        }
    }
}
