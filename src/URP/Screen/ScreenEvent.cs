/*
 * The screen events that the Ui manager holds.
 */
namespace AlriLin.URP.Screen
{
    public class ScreenEvent
    {
        public ScreenTrigger ScreenTrigger { get; } = new ScreenTrigger();
    }
}
