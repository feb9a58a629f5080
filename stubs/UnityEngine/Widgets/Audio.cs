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

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }

        // A clip with the length that a WAV file's header gives (format and data chunks).
        internal static AudioClip FromWav(string name, byte[] data)
        {
            int channels = 1;
            int frequency = 44100;
            int bits = 16;
            int dataSize = 0;
            bool wave = data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF"
                && Encoding.ASCII.GetString(data, 8, 4) == "WAVE";
            int pos = 12;
            while (wave && pos + 8 <= data.Length)
            {
                string id = Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                int body = pos + 8;
                if (size < 0)
                {
                    break;
                }
                if (id == "fmt " && body + 16 <= data.Length)
                {
                    channels = BitConverter.ToInt16(data, body + 2);
                    frequency = BitConverter.ToInt32(data, body + 4);
                    bits = BitConverter.ToInt16(data, body + 14);
                }
                else if (id == "data")
                {
                    dataSize = Math.Min(size, data.Length - body);
                    break;
                }
                pos = body + size + (size & 1);
            }
            if (!wave)
            {
                Debug.LogWarning("GetAudioClip: " + name + " is not a WAV file");
            }
            int frameBytes = Math.Max(1, channels * bits / 8);
            return Create(name, dataSize / frameBytes, Math.Max(1, channels), Math.Max(1, frequency), false);
        }
    }

    public sealed class AudioListener : Behaviour
    {
        // The master volume of all sound (0 mutes it).
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;
        private float m_PausedAt;
        private float m_OneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        // True while the clip (or a one-shot) is still within its length, counted in Time.time.
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                if (Time.time < m_OneShotEnd)
                {
                    return true;
                }
                return m_Playing && !m_Paused && clip != null && (loop || Time.time - m_StartTime < clip.length);
            }
        }

        // The play position of the clip in seconds.
        public float time
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return 0f;
                }
                float t = m_Paused ? m_PausedAt : Time.time - m_StartTime;
                if (loop && clip.length > 0f)
                {
                    return t % clip.length;
                }
                return t < clip.length ? t : 0f;
            }
            set
            {
                m_StartTime = Time.time - value;
                m_PausedAt = value;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_PausedAt = time;
                m_Paused = true;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + clip.length);
        }

        private void Awake()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "clip=" + Describing.Name(clip) + " isPlaying=" + isPlaying
                + " volume=" + Describing.Num(m_Volume) + " loop=" + loop + " mute=" + mute);
        }
    }
}
