/*
 * Gives each MonoBehaviour subclass one shared instance, found in the scene or created on a new
 * GameObject on first access; Instance never calls Init, so callers run it themselves.
 */
using UnityEngine;

public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public abstract void Init();
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var singletonObject = new GameObject("(Singleton)" + typeof(T));
                    instance = singletonObject.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
