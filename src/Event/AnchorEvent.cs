using System;
using UniRx;

namespace AlriLin.Event
{
    /// <summary>
    /// 名前付きイベント。登録時に名前を指定して分別できるオブジェクト
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class AnchorEvent<T1, T2> : PublicEvent<T1, T2> where T1 : struct
    {
        private const string CallerTitle = "AnchorEvent";

        /// <summary>
        /// 値キャッシュ
        /// </summary>
        private readonly ValueEvent<T1, T2> _valueEvent = new ValueEvent<T1, T2>();

        public AnchorEvent(T1 key)
        {
            _valueEvent.Key = key;
        }

        /// <summary>
        /// イベント発火
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="doLoging"></param>
        public void Publish(T2 argument, bool doLoging = true)
        {
            _valueEvent.Argument = argument;

#if UNITY_PRO_LICENSE || UNITY_EDITOR
            if (doLoging)
                Loging(CallerTitle, _valueEvent);
#endif
            Bus.Publish<IValueEventAnchor<T1, T2>>(_valueEvent);
        }

        /// <summary>
        /// 購読
        /// </summary>
        /// <returns></returns>
        public IObservable<IValueEventAnchor<T1, T2>> ReceiveAsObservable
        {
            get
            {
                return Bus.ReceiveAsObservable<IValueEventAnchor<T1, T2>>().Where(anchor => anchor.Key.Equals(_valueEvent.Key));
            }
        }
    }
}
