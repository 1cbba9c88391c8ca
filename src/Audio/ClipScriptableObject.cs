/*
 * Asset that holds separate SE and BGM lists of AudioInfo. Each lookup returns the first entry
 * whose IdentifierKey equals the key, paired with a flag that tells whether one was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AlriLin.Audio {
    /// represents of music list. This class to be treated as a ScriptableObject.
    [Serializable]
    public class ClipScriptableObject : ScriptableObject {
        [SerializeField] private List<AudioInfo> _seList;
        [SerializeField] private List<AudioInfo> _bgmList;
        public List<AudioInfo> SeList { get { return _seList; } }
        public List<AudioInfo> BgmList { get { return _bgmList; } }

        public Tuple<bool, AudioInfo> GetBgmAudioInfo(string identifierKey) {
            return FetchAudioInfo(_bgmList, identifierKey);
        }

        public Tuple<bool, AudioInfo> GetSeAudioInfo(string identifierKey) {
            return FetchAudioInfo(_seList, identifierKey);
        }

        Tuple<bool, AudioInfo> FetchAudioInfo(List<AudioInfo> infos, string identifierKey) {
            // The string comparison is ordinal and case-sensitive. With duplicate keys the earlier
            // entry wins, and a miss gives (false, null).
            var check = infos.FirstOrDefault(info => info.IdentifierKey == identifierKey);
            return new Tuple<bool, AudioInfo>(check != null, check);
        }
    }
}
