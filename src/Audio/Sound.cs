/*
 * Sets up the audio manager in the Awake order set by BaseManager. First, InstallBindings makes a
 * child transform to hold audio sources. Then HookPresent hands out the private AudioData, and
 * Hooked builds the SE and BGM players from the PlayerArgument stored in it. Hooked reads
 * PlayerArgument.Clip directly, so PlayerArgument must be set on that AudioData before Hooked
 * runs. Destroying the object calls Dispose, which disposes the pool held by PlayerArgument and
 * then the composite disposable.
 */
using System;
using AlriLin.DI;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace AlriLin.Audio
{
    public class Sound : BaseManager, IDisposable
    {
        public class AudioData
        {
            public PlayerArgument PlayerArgument;
            public Config.SoundSetting SoundSetting;
            public AudioMixer AudioMixer;
        }

        /// <summary>
        /// HookPresent returns this same instance rather than a copy, so values set on it from
        /// outside are what Hooked and the properties below read.
        /// </summary>
        private readonly AudioData _audioData = new AudioData();
        public CompositeDisposable CompositeDisposable = new CompositeDisposable();
        public SePlayer SePlayer { get; private set; }
        public BgmPlayer BgmPlayer { get; private set; }
        public Transform AudioSourceParentTransform { get; private set; }
        public AudioMixer AudioMixer => _audioData.AudioMixer;
        public ClipScriptableObject ClipList => _audioData.PlayerArgument.Clip;

        protected override void InstallBindings(ModuleInject inject)
        {
            base.InstallBindings(inject);
            AudioSourceParentTransform = CreateParent();
        }

        private Transform CreateParent()
        {
            var parent = new UnityEngine.GameObject().transform;
            parent.transform.parent = gameObject.transform;
            parent.name = "AudioSourceParentTransform(AG)";

            return parent;
        }

        protected override object HookPresent()
        {
            return _audioData;
        }

        protected override void Hooked()
        {
            // A missing clip list is only logged, and both players are still built with the same
            // argument.
            if (_audioData.PlayerArgument.Clip == null)
            {
                Debug.LogError($"SoundのHookから{typeof(ClipScriptableObject)}に値がセットされていません");
            }
            SePlayer = new SePlayer(_audioData.PlayerArgument);
            BgmPlayer = new BgmPlayer(_audioData.PlayerArgument);
        }

        public void Dispose()
        {
            _audioData.PlayerArgument.Pool?.Dispose();
            CompositeDisposable.Dispose();
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
