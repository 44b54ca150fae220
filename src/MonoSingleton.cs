/*
 * Gives each subclass T one shared instance. inst finds or creates it, inst_noneCreate only finds
 * it, and Awake keeps the first registered object and removes later ones. _instance is static per
 * closed generic type, so every T has its own slot.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T _instance = null;

    public static T inst
    { 
        get
        {
            if (MonoSingleton<T>._instance == null)
            {
                MonoSingleton<T>._instance = FindObjectOfType(typeof(T)) as T;
                if (MonoSingleton<T>._instance == null)
                {
                    MonoSingleton<T>._instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return MonoSingleton<T>._instance;
        }
    }

    /// <summary>
    /// Returns null when no T exists in the scene, instead of creating one.
    /// </summary>
    public static T inst_noneCreate
    {
        get
        {
            if (MonoSingleton<T>._instance == null)
            {
                MonoSingleton<T>._instance = FindObjectOfType(typeof(T)) as T;
            }
            return MonoSingleton<T>._instance;
        }
    }

    protected virtual void Awake()
    {
        if (MonoSingleton<T>._instance == null)
        {
            MonoSingleton<T>._instance = this as T;
            return;
        }
        if (MonoSingleton<T>._instance != (this as T))
        {
            // Destroys the whole GameObject of the duplicate, not just this component, so every
            // other component on it goes too.
            DestroyImmediate(base.gameObject);
            return;
        }
    }
}
