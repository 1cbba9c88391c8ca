/*
 * Identifies one window or screen on the UI stack.
 */
namespace AlriLin.URP.Ui
{
    public class StackHandle
    {
    }
}
