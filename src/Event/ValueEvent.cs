using UniRx;

namespace AlriLin.Event
{
    /// <summary>
    /// A mutable pair of key and argument, exposed through reader, writer and anchor interfaces. A
    /// constructor that omits a value leaves it at its type's default.
    /// </summary>
    public class ValueEvent<T1, T2> : IValueEventReader<T1, T2>, IValueEventWriter<T1, T2>, IValueEventAnchor<T1, T2>
    {
        /// <summary>
        /// このイベントのキー
        /// </summary>
        public T1 Key { get; set; }

        /// <summary>
        /// このイベントの引数
        /// </summary>
        public T2 Argument { get; set; }


        public ValueEvent()
        {
        }

        public ValueEvent(T1 key)
        {
            Key = key;
        }

        public ValueEvent(T1 key, T2 argument)
        {
            Key = key;
            Argument = argument;
        }
    }
}
