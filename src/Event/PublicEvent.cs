using AlriLin.Utilities.Debugging;

namespace AlriLin.Event
{
    /// <summary>
    /// Base for the event types. The static Bus is shared by all subclasses closed over the same T1
    /// and T2, and Loging writes the key and the argument.
    /// </summary>
    public abstract class PublicEvent<T1,T2>
    {
        protected static readonly SimpleEventBus Bus = new SimpleEventBus();

        protected void Loging(string callerTitle, ValueEvent<T1,T2> valueEvent , int stackNumber=3)
        {
            DebugRuntime.Log($"{callerTitle} Key : {valueEvent.Key} Argument : {valueEvent.Argument}", stackNumber);
        }       
    }
}
