using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// Records pointer presses in a ReactiveProperty that holds the latest state and its event
    /// data. It starts at None with null data, so subscribers get an initial value. Down and Up
    /// each store a new tuple.
    /// </summary>
    public class PressEventSystem : IPressEventSystem, IInitializePotentialDragHandler
    {
        public enum PressStateEnum
        {
            None,
            Down,
            Up,
        }

        public ReactiveProperty<Tuple<PressStateEnum, PointerEventData>> OnPressEvent { get; } =
            new ReactiveProperty<Tuple<PressStateEnum, PointerEventData>>(new Tuple<PressStateEnum, PointerEventData>(PressStateEnum.None, null));

        public void OnPointerDown(PointerEventData eventData)
        {
            OnPressEvent.Value = new Tuple<PressStateEnum, PointerEventData>(PressStateEnum.Down, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            OnPressEvent.Value = new Tuple<PressStateEnum, PointerEventData>(PressStateEnum.Up, eventData);
        }


        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // Without a drag threshold, drag events can begin on the first pointer movement
            // instead of after the EventSystem's pixel threshold.
            eventData.useDragThreshold = false;
        }
    }
}
