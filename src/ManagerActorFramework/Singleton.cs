using UnityEngine;

/// <summary>
/// Holds the one instance of T, set in Awake so that every Start can reach it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
