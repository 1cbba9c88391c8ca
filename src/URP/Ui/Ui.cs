/*
 * The UI manager: holds the window and screen events that windows and screens share.
 */
using AlriLin.DI;
using AlriLin.URP.Screen;
using AlriLin.URP.Window;

namespace AlriLin.URP.Ui
{
    public class Ui : BaseManager
    {
        public WindowEvent WindowEvent { get; } = new WindowEvent();

        public ScreenEvent ScreenEvent { get; } = new ScreenEvent();
    }
}
