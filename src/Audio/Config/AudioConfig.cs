/*
 * Per-channel sound option made of a reactive on/off flag and a reactive volume; ForceNotify
 * re-sends both current values to subscribers even when they are unchanged.
 */
using System;
using UniRx;
using UnityEngine;

namespace AlriLin.Audio.Config {
    [Serializable]
    public class AudioConfig {  
        [SerializeField] public BoolReactiveProperty Enable = new BoolReactiveProperty(true);
        [SerializeField] public FloatReactiveProperty Volume = new FloatReactiveProperty(1f);

        public void ForceNotify(){
            Enable.SetValueAndForceNotify(Enable.Value);
            Volume.SetValueAndForceNotify(Volume.Value);
        }
    }
}
