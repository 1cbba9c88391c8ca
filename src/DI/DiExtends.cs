/*
 * Lets any object obtain a manager by type through Container.BindToManager; the receiver itself is
 * not used.
 */
namespace AlriLin.DI
{
    public static class DiExtends
    {
        public static T GetManager<T>(this object self) where T : BaseManager
        {
            return Container.BindToManager<T>();
        }
    }
}
