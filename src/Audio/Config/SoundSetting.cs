/*
 * Manager that loads persisted sound options, feeds them into AudioMixer parameters and writes
 * them back on Save. Hooked reads the JSON file at the path SoundSettingHook stored. One frame
 * later it subscribes the SE and BGM volume and enable properties to mixer parameters fetched from
 * the Sound manager.
 */
using System.IO;
using System.Text;
using AlriLin.DI;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;

namespace AlriLin.Audio.Config {
    public class SoundSetting : BaseManager {
        const int MinDecibel = -80;
        const string SeMixerName = "SeVol";
        const string BgmMixerName = "BgmVol";
        const string SeMasterMixerName = "SeMasterVol";
        const string BgmMasterMixerName = "BgmMasterVol";

        readonly SoundSettingData _soundSettingData = new SoundSettingData();
        SaveData _saveData = new SaveData();


        void LoadSettingFile() {
            var loadPath = _soundSettingData.FilePath;
            // A missing file keeps the defaults; a null path also fails File.Exists, so nothing
            // loads unless the hook has set a path.
            if (File.Exists(loadPath)) {
                using (TextReader tr = new StreamReader(loadPath, Encoding.UTF8)) {
                    var json = tr.ReadToEnd();
                    _saveData = JsonUtility.FromJson<SaveData>(json);
                }
            }
        }
        
        [RuntimeInitializeOnLoadMethod]
        static void Initialize() {
            Container.BindToManager<SoundSetting>();
        }

        protected override object HookPresent() {
            return _soundSettingData;
        }

        protected override void Hooked() {
            base.Hooked();
            LoadSettingFile();
            // Wiring must follow loading, because loading replaces _saveData and subscriptions
            // made earlier would stay on the discarded defaults.
            Observable
                .NextFrame()
                .Subscribe(_ => { SetMixerEvent(); });
        }

        void SetMixerEvent() {
            _saveData.Se.Volume.Subscribe(b =>
            {
                var mixer = this.GetManager<Sound>().AudioMixer;
                
                mixer.SetFloat(SeMixerName, SoundLerp(b)); // -80~0で設定
            }).AddTo(this);
            _saveData.Bgm.Volume.Subscribe(b =>
            {
                var mixer = this.GetManager<Sound>().AudioMixer;
                mixer.SetFloat(BgmMixerName, SoundLerp(b)); // -80~0で設定
            }).AddTo(this);

            // Enable drives a separate master parameter: true maps to 0 dB and false to -80 dB,
            // whatever the volume value is.
            _saveData.Se.Enable.Subscribe(b => {
                var v = b ? 1f : 0f;
                var mixer = this.GetManager<Sound>().AudioMixer;
                mixer.SetFloat(SeMasterMixerName, SoundLerp(v)); // -80~0で設定
            }).AddTo(this);
            _saveData.Bgm.Enable.Subscribe(b => {
                var v = b ? 1f : 0f;
                var mixer = this.GetManager<Sound>().AudioMixer;
                mixer.SetFloat(BgmMasterMixerName, SoundLerp(v)); // -80~0で設定
            }).AddTo(this);

            _saveData.Se.ForceNotify();
            _saveData.Bgm.ForceNotify();
            _saveData.IsVibrationOn.SetValueAndForceNotify(_saveData.IsVibrationOn.Value);
        }

        public AudioConfig Se => _saveData.Se;
        public AudioConfig Bgm => _saveData.Bgm;

        public bool IsVibrationEnable {
            set => _saveData.IsVibrationOn.Value = value;
            get => _saveData.IsVibrationOn.Value;
        }

        public void Save() {
            // Overwrites the whole file with UTF-8 JSON; FilePath must already be set, because a
            // null path throws.
            using (TextWriter writer = new StreamWriter(_soundSettingData.FilePath, false, Encoding.UTF8)) {
                var json = JsonUtility.ToJson(_saveData);
                writer.Write(json);
            }
        }

        /// <summary>
        /// Maps 0–1 linearly to -80–0 dB, so 0.5 gives -40 dB; Mathf.Lerp clamps, so values above 1
        /// stay at 0 dB.
        /// </summary>
        float SoundLerp(float percent) {
            return Mathf.Lerp(MinDecibel, 0, percent);
        }

        public class SoundSettingData {
            public string FilePath;
        }
    }
}
