/*
 * Gives each subclass T a static Instance, set in Awake to the last such component woken.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance;

    void Awake()
    {
        Instance = (T)this;
    }
}
