/*
 * Holds two component pools of AudioSource, one for sound effects and one for background music.
 * Each pool instantiates its prefab under its own named child of the given parent. The pools
 * differ only in loop: rented SE sources play once, and rented BGM sources loop. Disposing the
 * SourcePool disposes both pools.
 */
using System;
using AlriLin.Pool;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace AlriLin.Audio
{
    public class SourcePool : IDisposable
    {
        public SourcePool(Transform parent, AudioSource sePrefab, AudioSource bgmPrefab)
        {
            Se = new SePool(parent, sePrefab);
            Bgm = new BgmPool(parent, bgmPrefab);
        }

        public SePool Se { get; }
        public BgmPool Bgm { get; }

        public void Dispose()
        {
            Se.Dispose();
            Bgm.Dispose();
        }

        public class SePool : ComponentPool<AudioInfo, AudioSource>
        {
            private readonly Transform _parent;
            private readonly AudioSource _prefab;

            public SePool(Transform parent, AudioSource prefab)
            {
                _parent = parent;
                _prefab = prefab;
                // A new group object is made under the given parent and then replaces _parent, so
                // every instance created later sits under this group rather than directly under
                // the parent.
                var t = new GameObject().transform;
                t.transform.parent = _parent;
                t.name = "Se(AG)";
                _parent = t;
            }

            protected override AudioSource CreateInstance()
            {
                var source = Object.Instantiate(_prefab);
                source.transform.parent = _parent;
                return source;
            }

            protected override void OnBeforeRent(AudioSource instance)
            {
                base.OnBeforeRent(instance);
                // Set on every rent because returning a source does not reset loop.
                instance.loop = false;
            }

            protected override void OnBeforeReturn(AudioSource instance)
            {
                base.OnBeforeReturn(instance);
                // Return leaves the source stopped, with no clip, at volume 0 and with no mixer
                // group, so a later renter must set all of these before anything is heard.
                instance.Stop();
                instance.clip = null;
                instance.volume = 0;
                instance.outputAudioMixerGroup = null;
            }
        }

        public class BgmPool : ComponentPool<AudioInfo, AudioSource>
        {
            private readonly Transform _parent;
            private readonly AudioSource _prefab;

            public BgmPool(Transform parent, AudioSource prefab)
            {
                _parent = parent;
                _prefab = prefab;
                var t = new GameObject().transform;
                t.transform.parent = _parent;
                t.name = "Bgm(AG)";
                _parent = t;
            }

            protected override AudioSource CreateInstance()
            {
                var source = Object.Instantiate(_prefab);
                source.transform.parent = _parent;
                return source;
            }

            protected override void OnBeforeRent(AudioSource instance)
            {
                base.OnBeforeRent(instance);
                // Looping is forced on every rent for the same reason as in SePool: return leaves
                // loop untouched.
                instance.loop = true;
            }

            protected override void OnBeforeReturn(AudioSource instance)
            {
                base.OnBeforeReturn(instance);
                instance.Stop();
                instance.clip = null;
                instance.volume = 0;
                instance.outputAudioMixerGroup = null;
            }
        }
    }
}
