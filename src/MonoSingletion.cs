/*
 * Gives each MonoBehaviour subclass T one shared instance. Reading Instance creates a GameObject
 * that survives scene loads and holds T when none is set. Awake registers the first instance that
 * wakes.
 */
using UnityEngine;

public class MonoSingletion<T> : MonoBehaviour where T : MonoSingletion<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = (T)this;
        }
    }
}
