// Stand-in for Unity's audio: clips and sources keep their play state in game time; no sound is made.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }

        // A clip with the length that a WAV file's header gives (format and data chunks).
        internal static AudioClip FromWav(string name, byte[] data)
        {
            int channels = 1;
            int frequency = 44100;
            int bits = 16;
            int dataSize = 0;
            int pos = 12;
            while (pos + 8 <= data.Length)
            {
                string id = Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                int body = pos + 8;
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(data, body + 2);
                    frequency = BitConverter.ToInt32(data, body + 4);
                    bits = BitConverter.ToInt16(data, body + 14);
                }
                else if (id == "data")
                {
                    dataSize = size;
                    break;
                }
                pos = body + size + (size & 1);
            }
            return Create(name, dataSize / (channels * bits / 8), channels, frequency, false);
        }
    }

    public sealed class AudioListener : Behaviour
    {
        // The master volume of all sound (0 mutes it).
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;
        private float m_OneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;

        // True while the clip (or a one-shot) is still within its length, counted in Time.time.
        public bool isPlaying
        {
            get
            {
                if (Time.time < m_OneShotEnd)
                {
                    return true;
                }
                return m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length);
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip)
        {
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + clip.length);
        }

        private void Awake()
        {
            // Only Awake starts the clip here, while Unity also starts a play-on-awake source each
            // time it is enabled again.
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "clip=" + Describing.Name(clip) + " isPlaying=" + isPlaying
                + " volume=" + Describing.Num(volume) + " loop=" + loop);
        }
    }
}
