/*
 * Detects a back-and-forth rubbing gesture during a drag. The pointer's world displacement from
 * the drag start is classed as left or right by the sign of its x. A side is counted only when the
 * displacement is at least StrokeLength and the side differs from the last counted one. When both
 * side counts reach MaxStrokeCount, StrokeEvent fires. Calls must follow the order BeginOnDrag,
 * Draging, EndDrag, and EndDrag does a last check and then resets every counter.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// 左右交互にドラッグするイベント
    /// </summary>
    public class StrokeEventSystem : IStrokeEventSystem
    {
        private enum Direction
        {
            Left, Right, None,
        }

        private Vector3 _screenPoint;
        private Vector3 _beginPosition;
        private Vector3 _offset;
        private float _lastTimeClick;

        /// <summary>
        /// ドラッグストローク判定距離
        /// </summary>
        public float StrokeLength { get; set; } = 20f;

        /// <summary>
        /// ストローク判定回数（この連続回数でイベントが呼ばれます)
        /// </summary>
        public int MaxStrokeCount { get; set; } = 3;

        /// <summary>
        /// ストローク判定後にカウントを初期化するか
        /// </summary>
        public bool CompleteAndRestart { get; set; } = true;

        private readonly Subject<PointerEventData> _strokeSubject = new Subject<PointerEventData>();

        /// <summary>
        /// 判定成功時のイベント
        /// </summary>
        public Subject<PointerEventData> StrokeEvent => _strokeSubject;

        /// <summary>
        /// ストローク可能状態か
        /// </summary>
        public bool CanDrag { get; private set; }

        private int _strokeLeftCount;
        private int _strokeRightCount;
        private Direction _beginDirection = Direction.None;
        private bool _isStroked;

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

            _offset = targetGameObject.transform.position -
                      Camera.main.ScreenToWorldPoint(new Vector3(screenX, screenY, _screenPoint.z));
            _beginPosition = targetGameObject.transform.position;
        }

        /// <summary>
        /// ドラッグ中
        /// </summary>
        /// <param name="eventData"></param>
        public void Draging(PointerEventData eventData, GameObject targetGameObject)
        {
            //ドラッグ可能状態でないならば、何もしない
            if (!CanDrag || _isStroked)
                return;


            var screenX = eventData.position.x;
            var screenY = eventData.position.y;

            var currentScreenPoint = new Vector3(screenX, screenY, _screenPoint.z);
            var currentPosition = Camera.main.ScreenToWorldPoint(currentScreenPoint) + _offset;


            // Displacement is measured from the drag start, not from the last turn, so each
            // counted stroke must reach StrokeLength away from the start point.
            Vector3 nowVec = currentPosition - _beginPosition;

            float previewDistance = nowVec.magnitude;
            // Only the sign of x in this vector decides the side.
            Vector3 dirVec = nowVec / previewDistance;

            var tmpDirection = Vector3Direction(dirVec);
            // Example with the defaults 20 and 3: moving 20 units right counts Right 1, and
            // swinging to 20 units left counts Left 1. Staying on the left adds nothing. After
            // alternating R, L, R, L, R, L, both counts are 3 and the event fires.
            if ((previewDistance >= StrokeLength) && (_beginDirection != tmpDirection))
            {
                _beginDirection = tmpDirection;
                switch (tmpDirection)
                {
                    case Direction.Left:
                        _strokeLeftCount++;
                        break;
                    case Direction.Right:
                        _strokeRightCount++;
                        break;
                    case Direction.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            //計測
            if (_strokeLeftCount >= MaxStrokeCount && _strokeRightCount >= MaxStrokeCount)
            {
                _strokeSubject.OnNext(eventData);

                if (CompleteAndRestart)
                {
                    // _beginDirection is kept, so after a restart the next count must be on the
                    // side opposite the last counted one.
                    _strokeLeftCount = _strokeRightCount = 0;
                    _isStroked = false;
                }
                else
                {
                    // While _isStroked is set, Draging returns early until EndDrag clears it, so
                    // the event fires at most once per drag.
                    _isStroked = true;
                }
            }
        }

        /// <summary>
        /// ドラッグ終了
        /// </summary>
        /// <param name="eventData"></param>
        public void EndDrag(PointerEventData eventData, GameObject targetGameObject)
        {
            //最終チェックしてクリア
            Draging(eventData, targetGameObject);
            CanDrag = false;
            _strokeLeftCount = _strokeRightCount = 0;
            // Resetting to None lets the first stroke of the next drag count on either side.
            _beginDirection = Direction.None;
            _isStroked = false;
        }

        private Direction Vector3Direction(Vector3 direction)
        {
            // Returns Right when x equals zero.
            return direction.x < 0 ? Direction.Left : Direction.Right;
        }
    }
}
