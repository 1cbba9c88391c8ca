/*
 * Sets which axes a drag may move along and streams each drag as pointer data, a GameObject and a
 * Vector3.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// ドラッグ動作イベントの設定と購読
    /// </summary>
    public interface IDragEventSystem
    {
        bool XAxisEnable { get; set; }

        bool YAxisEnable { get; set; }

        bool ZAxisEnable { get; set; }

        bool CanDrag { get; }

        IObservable<Tuple<PointerEventData, GameObject, Vector3>> OnDragAsObservable { get; }
    }
}
