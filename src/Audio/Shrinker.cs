/*
 * Settings that ShrinkTimerHook passes to StartShrinkTimer: an interval in seconds, a ratio
 * limited to 0.1–1, and a minimum size.
 */
using System;
using UnityEngine;

namespace AlriLin.Audio {
    [Serializable]
    public class Shrinker {
        [Header("縮小イベントの発生間隔")]
        [SerializeField] public float Time = 30f;
        [Header("現状からの縮小サイズ"), Range(0.1f, 1f)]
        [SerializeField] public float Percent = 0.5f;
        [Header("縮小時の最小保持数")]
        [SerializeField] public int MinSize = 10;
    }
}
