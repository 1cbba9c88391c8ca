/*
 * Hook that passes the AudioMixer set on this component to the Sound manager's data, and logs an
 * error when none is set.
 */
using AlriLin.Hook;
using UnityEngine;
using UnityEngine.Audio;

namespace AlriLin.Audio.Hook {
    public class AudioMixerHook : Hooker {
        [SerializeField] AudioMixer _audioMixer;

        public override void Hook(object present, object manager) {
            if (_audioMixer == null) {
                Debug.LogError("AudioMixerがセットされていません");
            }
            
            var audioData = ((Sound.AudioData) present);
            audioData.AudioMixer = _audioMixer;
        }
    }
}
