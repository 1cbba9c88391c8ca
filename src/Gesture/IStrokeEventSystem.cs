/*
 * Sets stroke length, a maximum stroke count and a restart flag, and publishes strokes as pointer
 * data through a subject.
 */
using UniRx;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// ストロークイベントの設定と購読
    /// </summary>
    public interface IStrokeEventSystem
    {
        float StrokeLength { get; set; }

        int MaxStrokeCount { get; set; }

        bool CompleteAndRestart { get; set; }

        Subject<PointerEventData> StrokeEvent { get; }

        bool CanDrag { get; }
    }
}
