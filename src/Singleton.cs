/*
 * Generic MonoBehaviour singleton base: Instance returns the cached T and searches the scene with
 * FindObjectOfType whenever the cache is null, such as after the object is destroyed. The static
 * field is separate for each T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            //Refind instance if null
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }

    }

    /// <summary>
    /// Overwrites the cache with whichever T the scene search returns, which need not be this
    /// component if several exist.
    /// </summary>
    public virtual void Awake()
    {
        instance = FindObjectOfType<T>();
    }

}
