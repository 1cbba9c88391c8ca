using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// 入力値を受け取るダイアログのインターフェース.
    /// </summary>
    public interface IInput : IDialogFrame
    {
        /// <summary>
        /// 入力用フィールドの辞書.
        /// </summary>
        Dictionary<string, object> InputDictionary { get; }

        /// <summary>
        /// OKボタン押下に紐付いたイベント for Validate.
        /// </summary>
        IObservable<Dictionary<string, object>> SuccessAsObservable { get; }

        /// <summary>
        /// NOボタン押下に紐付いたイベント for Validate.
        /// </summary>
        IObservable<Exception> FailureAsObservable { get; }

        /// <summary>
        /// OKボタンに紐付いたボタン.
        /// </summary>
        Button OkButton { get; }

        /// <summary>
        /// NOボタンに紐付いたボタン.
        /// </summary>
        Button NoButton { get; }

        /// <summary>
        /// 入力値検証用の関数.
        /// </summary>
        Func<Dictionary<string, object>, bool> Validation { get; }
    }
}
