/*
 * Progress dialog contract: the dialog frame plus a reactive float Amount.
 */
using UniRx;

namespace AlriLin.URP.DIalog
{
    public interface IProgress : IDialogFrame
    {
        FloatReactiveProperty Amount { get; }
    }
}
