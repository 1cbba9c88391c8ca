/*
 * Read-only command view: a reactive completion flag plus subscription for Unit notifications.
 */
using System;
using UniRx;

namespace AlriLin.Utilities
{
    public interface IReadOnlyCommander
    {
        /// <summary>
        /// 完了通知.
        /// </summary>
        ReadOnlyReactiveProperty<bool> IsCompleted { get; }
        IDisposable Subscribe(IObserver<Unit> observer);
    }
}
