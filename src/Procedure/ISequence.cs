/*
 * Splits a sequence into two sides. One side registers hooks on async buses for Before, Do and
 * After and listens for completion, errors and the end. The other side executes it, given a start
 * value and a function that maps it to the end value.
 */
using AlriLin.Event;
using System;
using UniRx;

namespace AlriLin.Procedure
{
    /// <summary>
    /// Sequence のフック登録と通知の側
    /// </summary>
    public interface IReadOnlySequence<TStart, TEnd>
    {
        IReadOnlyAsyncEventBus<TStart> Before { get; }

        IReadOnlyAsyncEventBus<TStart> Do { get; }

        IReadOnlyAsyncEventBus<TEnd> After { get; }

        IReadOnlySubjectProperty<TEnd> Complete { get; }

        IReadOnlySubjectProperty<TStart> DoBefore { get; }

        IReadOnlySubjectProperty<TEnd> DoAfter { get; }

        IReadOnlySubjectProperty<Exception> OnError { get; }

        IReadOnlySubjectProperty<Exception> Finaly { get; }
    }

    /// <summary>
    /// Sequence の実行側
    /// </summary>
    public interface IExecuteSequence<TStart, TEnd>
    {
        IObservable<Unit> ExecuteAsObservable(TStart start, Func<TStart, TEnd> func);
    }
}
