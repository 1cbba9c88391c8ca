/*
 * Turns pointer drag callbacks into world positions for a target without moving the target;
 * positions go out through OnDragAsObservable for subscribers to apply. BeginOnDrag must run
 * first, because it records the target's screen depth, the grab offset and the start position that
 * Draging reuses. Axes that are switched off stay at the start position. EndDrag emits one last
 * position before it clears CanDrag.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// ドラッグ動作イベント
    /// </summary>
    public class DragEventSystem: IDragEventSystem
    {
        /// <summary>
        /// Screen-space position of the target at drag start. Its z is the camera distance used to
        /// project the pointer back into the world.
        /// </summary>
        private Vector3 _screenPoint;
        private Vector3 _beginPosition;
        private Vector3 _offset;
        private float _lastTimeClick;

        /// <summary>
        /// X方向にドラッグが可能化
        /// </summary>
        public bool XAxisEnable { get; set; } = true;

        /// <summary>
        /// Y方向にドラッグが可能化
        /// </summary>
        public bool YAxisEnable { get; set; } = true;

        /// <summary>
        /// Z方向にドラッグが可能化
        /// </summary>
        public bool ZAxisEnable { get; set; } = true;

        /// <summary>
        /// ドラッグ可能な状態か
        /// </summary>
        public bool CanDrag { get; private set; }

        private readonly Subject<Tuple<PointerEventData, GameObject,Vector3>> _onDragSubject = new Subject<Tuple<PointerEventData, GameObject,Vector3>>();

        /// <summary>
        /// 戻り値はポインターイベント、GameObject、ドラッグ後の座標
        /// </summary>
        public IObservable<Tuple<PointerEventData,GameObject ,Vector3>> OnDragAsObservable => _onDragSubject;

        /// <summary>
        /// ドラッグ開始
        /// </summary>
        /// <param name="eventData"></param>
        public void BeginOnDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            //(スマホで使用する場合)1本指しかタッチしていない場合は許可
            CanDrag = InputController.TouchCount() == 1;

            //ドラッグ可能状態でないならば、何もしない
            if (!CanDrag)
                return;

            //スクリーンデータを保存
            _screenPoint = Camera.main.WorldToScreenPoint(targetGameObject.transform.position);

            var screenX = Input.mousePosition.x;
            var screenY = Input.mousePosition.y;

            // Offset between the object and the pointer, so the object keeps its grab point. For
            // example, an object at (2,0,0) and a pointer projecting to (1.5,0,0) give an offset
            // of (0.5,0,0).
            _offset = targetGameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(screenX, screenY, _screenPoint.z));
            _beginPosition = targetGameObject.transform.position;
        }

        /// <summary>
        /// ドラッグ中
        /// </summary>
        /// <param name="eventData"></param>
        public void Draging(PointerEventData eventData, GameObject targetGameObject)
        {
            //ドラッグ可能状態でないならば、何もしない
            if (!CanDrag)
                return;

            
            var screenX = eventData.position.x;
            var screenY = eventData.position.y;

            var currentScreenPoint = new Vector3(screenX, screenY, _screenPoint.z);
            // Continuing the example, a pointer that now projects to (3,0,0) gives (3.5,0,0). With
            // XAxisEnable false, the emitted x stays 2.
            var currentPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint) + _offset;


            var newPosition = new Vector3(
                XAxisEnable ? currentPosition.x : _beginPosition.x,
                YAxisEnable ? currentPosition.y : _beginPosition.y,
                ZAxisEnable ? currentPosition.z : _beginPosition.z
                );

            _onDragSubject.OnNext(new Tuple<PointerEventData,GameObject, Vector3>(eventData,targetGameObject,newPosition));
        }

        /// <summary>
        /// ドラッグ終了
        /// </summary>
        /// <param name="eventData"></param>
        public void EndDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            Draging(eventData, targetGameObject);

            // Draging ignores events until the next BeginOnDrag with a single touch.
            CanDrag = false;
        }
    }
}
