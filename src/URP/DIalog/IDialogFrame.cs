/*
 * Base contract for the confirm, either, input and progress dialogs: title and body text, the
 * dialog's GameObject, a close stream, and a CompositeDisposable for subscriptions.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    public interface IDialogFrame
    {
        Text Title { get; }

        /// <summary>
        /// ダイアログの本文.
        /// </summary>
        Text Body { get; }
        GameObject GameObject { get; }

        /// <summary>
        /// ダイアログの閉じられるタイミングで発行される.
        /// </summary>
        IObservable<Unit> CloseAsObservable { get; }
        CompositeDisposable CompositeDisposable { get; }
    }
}
