/*
 * Window contract: a Modal, Modeless or Free type, a StackHandle, an observable that opens a
 * screen from a prefab path, and close and force-close observables.
 */
using System;
using UniRx;

namespace AlriLin.URP.Window
{
    public enum WindowType
    {
        Modal,
        Modeless,
        Free,
    }

    public interface IWindow
    {
        global::AlriLin.URP.Ui.StackHandle Handle { get; }
        WindowType Type { get; }

        IObservable<global::AlriLin.URP.Screen.ScreenPresenterBase> OpenScreenAsObservable(string prefabPath);

        IObservable<Unit> CloseAsObservable();

        IObservable<Unit> ForceCloseAsObservable();
    }
}
