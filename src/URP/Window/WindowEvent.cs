/*
 * The window events that the Ui manager holds.
 */
namespace AlriLin.URP.Window
{
    public class WindowEvent
    {
        public WindowTrigger WindowTrigger { get; } = new WindowTrigger();
    }
}
