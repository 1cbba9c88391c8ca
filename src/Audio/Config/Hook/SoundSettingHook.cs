/*
 * Hook that fills the SoundSetting data with the settings file path, which is the configured file
 * name under Application.persistentDataPath, by default persistentDataPath/SoundSettings.txt.
 */
using AlriLin.Hook;
using UnityEngine;

namespace AlriLin.Audio.Config.Hook
{
    public class SoundSettingHook : Hooker
    {
        [SerializeField, Header("Audio設定の保存に使用するファイル名(拡張子あり)")]
        private string _soundSettingsFileName = "SoundSettings.txt";

        public override void Hook(object present, object baseManager)
        {
            var audioData = ((SoundSetting.SoundSettingData)present);
            var path = Application.persistentDataPath + "/" + _soundSettingsFileName;
            audioData.FilePath = path;
        }
    }
}
