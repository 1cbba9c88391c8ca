// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio's AudioMixer and AudioMixerGroup): a
// device that keeps state on the frame clock and makes no sound. AudioClip comes from AudioClip.Create;
// AudioMixer and AudioMixerGroup are plain `new`.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        private AudioClip()
        {
        }

        public float length => m_Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
        private bool _playing;
        private float _endTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_OutputAudioMixerGroup; }
            set { m_OutputAudioMixerGroup = value; }
        }

        // A non-looping source stops once its clip has played (a clip of length 0 counts as 1 second).
        public bool isPlaying
        {
            get
            {
                if (_playing && !m_Loop && EngineHost.Clock >= _endTime) _playing = false;
                return _playing;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null) return;
            _playing = true;
            _endTime = EngineHost.Clock + delay + (m_Clip.length > 0f ? m_Clip.length : 1f);
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true returned; Unity's SetFloat returns false for a name that is
        /// not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        /// <summary>
        /// Only names set earlier are found; Unity also reads an exposed parameter that was never
        /// set and returns false only for an unknown name.
        /// </summary>
        public bool GetFloat(string name, out float value)
        {
            return _values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
