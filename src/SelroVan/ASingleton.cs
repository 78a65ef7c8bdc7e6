/*
 * Gives each subclass type T one shared instance, created inside a lock on first access to
 * Instance or Ins. ResetIns drops it, so the next access creates a fresh one.
 */
namespace SelroVan
{
    public abstract class ASingleton<T> where T : new()
    {
        private static object _singletonLock = new object();
        private static T _ins;

        public static T Instance
        {
            get
            {
                lock (_singletonLock)
                    if (_ins == null)
                        _ins = new T();

                return _ins;
            }
        }

        public static T Ins => Instance;

        public static void ResetIns()
        {
            _ins = default(T);
        }
    }
}
