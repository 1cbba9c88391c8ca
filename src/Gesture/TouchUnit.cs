/*
 * Unity component that receives EventSystem drag and pointer callbacks and forwards each one to
 * its gesture systems. Drag callbacks go to stroke handling and then drag handling, and pointer
 * callbacks go to tap handling and then press handling, all acting on the same Target. Other code
 * reaches the systems only through their interfaces, to subscribe to results and set options.
 * Unity calls these handlers only when the scene has an EventSystem and a raycaster can hit this
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// 汎用性ジェスチャーハンドラ
    /// </summary>
    public class TouchUnit : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler,IPointerDownHandler
    {
        /// <summary>
        /// Optional object to act on instead of this one. When it is empty or destroyed, Unity's
        /// overloaded == treats it as null and Target falls back to this component's own
        /// GameObject.
        /// </summary>
        [SerializeField]
        private GameObject _replacedGameObject;

        /// <summary>
        /// ドラッグイベント管理
        /// </summary>
        private readonly DragEventSystem _dragEventSystem = new DragEventSystem();

        /// <summary>
        /// タップイベント管理
        /// </summary>
        private readonly TapEventSystem _tapEventSystem = new TapEventSystem();
      
        /// <summary>
        /// ストロークイベント管理
        /// </summary>
        private readonly StrokeEventSystem _strokeEventSystem = new StrokeEventSystem();

        /// <summary>
        /// 押下イベント管理
        /// </summary>
        private readonly PressEventSystem _pressEventSystem = new PressEventSystem();

        public IDragEventSystem DragEventSystem => _dragEventSystem;

        public ITapEventSystem TapEventSystem => _tapEventSystem;

        public IStrokeEventSystem StrokeEventSystem => _strokeEventSystem;

        public IPressEventSystem PressEventSystem => _pressEventSystem;

        /// <summary>
        /// 座標やサイズを変更したいターゲットGameObject。
        /// どんなオブジェクトでも当たり判定を取りたい時は、
        /// TouchColliderを設定して、このTargetObjectにいじりたいオブジェクトを設定すればOK
        /// （TargetObjectを設定した場合、Hookerの設定が元のオブジェクトに不要となるので、消す)
        /// </summary>
        private GameObject Target => _replacedGameObject == null ? gameObject : _replacedGameObject;

        public void OnBeginDrag(PointerEventData eventData)
        {
            _strokeEventSystem.BeginOnDrag(eventData, Target);
            _dragEventSystem.BeginOnDrag(eventData, Target);
        }

        public void OnDrag(PointerEventData eventData)
        {
            _strokeEventSystem.Draging(eventData, Target);
            _dragEventSystem.Draging(eventData, Target);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _strokeEventSystem.EndDrag(eventData, Target);
            // DragEventSystem.EndDrag emits a final position, so subscribers see one last move
            // when the drag ends.
            _dragEventSystem.EndDrag(eventData, Target);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _tapEventSystem.OnPointerUp(eventData);
            _pressEventSystem.OnPointerUp(eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _tapEventSystem.OnPointerDown(eventData);
            _pressEventSystem.OnPointerDown(eventData);
        }
    }
}
