/*
 * Exposes presses as a reactive property that holds the latest press state with its pointer data.
 */
using System;
using UniRx;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// 押下イベントの購読
    /// </summary>
    public interface IPressEventSystem
    {
        ReactiveProperty<Tuple<PressEventSystem.PressStateEnum, PointerEventData>> OnPressEvent { get; }
    }
}
