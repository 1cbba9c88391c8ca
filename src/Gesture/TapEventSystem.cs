/*
 * Emits a tap when a pointer goes up within IntervalAction seconds of real time after a
 * single-touch press. OnPointerDown arms CanTap and stores the down data and the deadline.
 * OnPointerUp checks both, disarms CanTap and emits.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlriLin.Gesture
{
    /// <summary>
    /// タップ動作イベント
    /// </summary>
    public class TapEventSystem:ITapEventSystem
    {
        public class TapEventData
        {
            public PointerEventData DownData;
            public PointerEventData UpData;
        }

        private float _nextTime;
        private readonly TapEventData _tapEventData = new TapEventData();
        private readonly Subject<TapEventData> _onTapSubject = new Subject<TapEventData>();

        public System.IObservable<TapEventData> OnTapAsObservable => _onTapSubject;

        /// <summary>
        /// 設定時間以上のタップを塞ぎます
        /// </summary>
        public float IntervalAction { get; set; } = 0.3f;
        
        /// <summary>
        /// タップ可能な状態か
        /// </summary>
        public bool CanTap { get; private set; }

        /// <summary>
        /// クリック開始
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            //タップ可能状態はオブジェクトが1つでもあったら許可
            //誰かのオブジェクトをマルチタップして、本当はその他のオブジェクトをシングルタップしても
            //CanTapはマルチタップした人のオブジェクトだと判定されちゃう
            if (InputController.TouchCount() == 1)
                CanTap = true;

            //タップ可能状態でないならば、何もしない
            if (!CanTap)
                return;

            // The same TapEventData object is emitted every time and overwritten by later presses,
            // so subscribers must copy any fields they keep.
            _tapEventData.DownData = eventData;

            //連続クリック防止
            _nextTime = Time.realtimeSinceStartup + IntervalAction;
        }
        
        /// <inheritdoc />
        /// <summary>
        /// クリック終了
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            //タップ可能状態でないならば、何もしない
            if (!CanTap)
                return;

            // Example: a down at 10.0 with the default 0.3 sets _nextTime to 10.3. An up at 10.2
            // emits. An up at 10.4 returns here with CanTap still true.
            if (!(_nextTime > Time.realtimeSinceStartup))
                return;      

            _tapEventData.UpData = eventData;

            // With CanTap cleared, a second up without a new single-touch down emits nothing.
            CanTap = false;
            _onTapSubject.OnNext(_tapEventData);
        }
    }
}
