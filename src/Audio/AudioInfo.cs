/*
 * Settings for one sound, found by IdentifierKey; the players copy its clip, volume and mixer
 * group onto a rented source, and they refuse a new copy once DuplicateSize sources are rented.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace AlriLin.Audio {
    ///  describes a clip of audio.
    [Serializable]
    public class AudioInfo {
        [Header("キー。Enumと同名を設定してください")] 
        public string IdentifierKey;
        [Header("画面表示名")]
        public string DisplayName;
        [Header("再生曲")]
        public AudioClip AudioClip;
        [Header("グループを設定します")]
        public AudioMixerGroup AudioMixerGroup;
        [Header("デフォルト音量。全体の大きさはMixerで行う事"), Range(0.0f, 2.0f)]
        public float Volume = 1.0f;
        [Header("同時再生数")]
        public int DuplicateSize = 5;
    }
}
