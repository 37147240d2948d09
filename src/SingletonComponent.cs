/*
 * Lazily finds and caches the scene's T component on first Instance access, logging a warning and
 * returning null if none exists.
 */
using UnityEngine;

public class SingletonComponent<T> : MonoBehaviour where T : Component
{
    public static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                    Debug.LogWarning("Instance is not found.");
            }
            return instance;
        }
    }
}
