/// <summary>
/// Lazily creates one shared T with its parameterless constructor on first Instance access; the
/// base Init does nothing.
/// </summary>
public abstract class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    public virtual void Init()
    {

    }
}
