/// <summary>
/// Lazy singleton: the first read of Instance creates a T with its parameterless constructor under
/// a lock, and later reads return that same object. Each closed type T has its own lock and
/// instance.
/// </summary>
public class Singleton<T> where T : new()
{
    private static object _lock = new object();
    private static T _instance = default(T);

    public virtual void OnStart() { }

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance != null)
                    return _instance;
                _instance = new T();
                return _instance;
            }
        }
    }

}
