/*
 * Hook that builds the PlayerArgument shared by the SE and BGM players. It copies the clip list
 * asset with Object.Instantiate, so lookups at runtime use a separate instance, and it creates a
 * SourcePool from the two source prefabs under the Sound manager's parent transform.
 */
using AlriLin.Hook;
using UnityEngine;

namespace AlriLin.Audio.Hook {
    public class DefaultClipHook : Hooker
    {
        [SerializeField] private ClipScriptableObject _clipScriptableObject;
        [SerializeField] private AudioSource _seAudioSourcePrefab;
        [SerializeField] private AudioSource _bgmAudioSourcePrefab;

        public override void Hook(object present, object baseManager)
        {
            if (_clipScriptableObject == null)
            {
                Debug.LogError("clipのassetがセットされていません。サウンドタブ->Assetを作成を実行してください");
            }
            
            var audioData = ((Sound.AudioData) present);
            var audio = (Sound)baseManager;
            
            var clip = Object.Instantiate(this._clipScriptableObject);
            var pool = new SourcePool(audio.AudioSourceParentTransform,_seAudioSourcePrefab, _bgmAudioSourcePrefab);
            audioData.PlayerArgument = new PlayerArgument(clip, pool);
        }
    }
}
