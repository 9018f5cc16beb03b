// Stand-in for Unity's AudioSource, AudioClip and AudioListener (UnityEngine): data holders; nothing is heard.
using System;

namespace UnityEngine
{
    public partial class Component
    {
        public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
    }

    public sealed partial class GameObject
    {
        public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
    }

    public class AudioClip : Object
    {
        internal int samples, channels, frequency;

        // Unity's way to make a clip from code (a download's clip is made this way).
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float dopplerLevel = 1f;
        // What was last started, for the host to read: Play's clip, or a one-shot's.
        [NonSerialized] internal AudioClip lastPlayed;
        [NonSerialized] internal float lastPlayedAt = -1f;

        public void Play() { lastPlayed = clip; lastPlayedAt = Time.time; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; lastPlayedAt = Time.time; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
