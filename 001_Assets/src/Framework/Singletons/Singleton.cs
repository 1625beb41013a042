using UnityEngine;

// Base of the game's managers: reached as Singleton<X>.inst or X.inst.
// The instance is found in the scene on first use, or created when there is none.
// Declares no Awake/OnEnable: the subclasses have their own.
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _inst;

    public static T inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<T>();
                if (_inst == null)
                {
                    _inst = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _inst;
        }
    }
}
