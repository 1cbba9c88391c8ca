/*
 * JSON-persisted sound settings: SE and BGM configs plus a vibration flag that starts on.
 */
using System;
using UniRx;

namespace AlriLin.Audio.Config {
    
    [Serializable]
    public class SaveData {
        public AudioConfig Se = new AudioConfig();
        public AudioConfig Bgm = new AudioConfig();
        public BoolReactiveProperty IsVibrationOn = new BoolReactiveProperty(true);
    }
}
