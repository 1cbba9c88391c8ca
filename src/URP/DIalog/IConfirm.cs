/*
 * Confirmation dialog contract: a dialog frame that adds one OK button.
 */
using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    public interface IConfirm : IDialogFrame
    {
        /// <summary>
        /// OKボタンに紐付いたボタン.
        /// </summary>
        Button OkButton { get; }
    }
}
