/*
 * Declares an audio setting class that holds no state or behaviour.
 */
using UniRx;
using UnityEngine;

namespace AlriLin.Audio {
    public class AudioSourceSetting {
    }
}
