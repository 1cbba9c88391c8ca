/*
 * Extends the dialog frame with separate OK and No buttons.
 */
using UnityEngine.UI;

namespace AlriLin.URP.DIalog
{
    /// <summary>
    /// OK/Noを表示するダイアログ.
    /// </summary>
    public interface IEither : IDialogFrame
    {
        Button OkButton { get; }
        Button NoButton { get; }
    }
}
