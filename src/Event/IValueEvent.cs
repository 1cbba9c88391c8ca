/*
 * Three views of an event made of a key and an argument: one that only reads, one that can also
 * set, and the one that AnchorEvent receivers get.
 */
namespace AlriLin.Event
{
    /// <summary>
    /// イベントのキーと引数を読む
    /// </summary>
    public interface IValueEventReader<T1, T2>
    {
        T1 Key { get; }

        T2 Argument { get; }
    }

    /// <summary>
    /// イベントのキーと引数を書く
    /// </summary>
    public interface IValueEventWriter<T1, T2>
    {
        T1 Key { get; set; }

        T2 Argument { get; set; }
    }

    /// <summary>
    /// AnchorEvent の受信者に渡るイベント
    /// </summary>
    public interface IValueEventAnchor<T1, T2>
    {
        T1 Key { get; }

        T2 Argument { get; }
    }
}
