/*
 * Streams tap events, with a settable interval value and a flag for whether tapping is possible.
 */
using System;

namespace AlriLin.Gesture
{
    /// <summary>
    /// タップ動作イベントの設定と購読
    /// </summary>
    public interface ITapEventSystem
    {
        IObservable<TapEventSystem.TapEventData> OnTapAsObservable { get; }

        float IntervalAction { get; set; }

        bool CanTap { get; }
    }
}
