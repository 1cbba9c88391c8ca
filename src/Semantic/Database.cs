/*
 * Abstract manager base whose static Instance fetches a T through a Binder on every read; because
 * the field is static in a generic type, each Database<T> has its own Binder.
 */
using AlriLin.DI;

namespace AlriLin.Semantic
{

    public abstract class Database<T> : BaseManager where T : BaseManager
    {

        private readonly static Binder Binder = new Binder();

        public static T Instance
        {
            get
            {
                return Binder.AutomaticFetchOfManager<T>();
            }
        }

        protected Database()
        {

        }

    }

}
