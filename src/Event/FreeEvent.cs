/*
 * Publishes keyed values on the bus that is shared by every PublicEvent with the same type
 * arguments, and wraps each call in a fresh ValueEvent. The bus routes by the published type, so
 * ReceiveAsObservable sees every key from every FreeEvent of these type arguments, not only from
 * this instance.
 */
using System;
using UniRx;

namespace AlriLin.Event
{
    /// <summary>
    /// 盗聴できるイベント管理。パブリックスペースでイベント管理ができます
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class FreeEvent<T1, T2> : PublicEvent<T1, T2>
    {
        private const string CallerTitle = "FreeEvent";


        /// <summary>
        /// ログ出力するか
        /// </summary>
        private readonly bool _doLoging;

        public FreeEvent(bool doLoging = true)
        {
            _doLoging = doLoging;
        }

        public void Publish(T1 key, T2 argument)
        {
            //イベント情報を変換
            var valueEvent = new ValueEvent<T1, T2>(key, argument);

            if (_doLoging)
                Loging(CallerTitle, valueEvent);
            Bus.Publish(valueEvent);
        }

        public IObservable<ValueEvent<T1, T2>> ReceiveAsObservable
        {
            get { return Bus.ReceiveAsObservable<ValueEvent<T1, T2>>(); }
        }
    }
}
