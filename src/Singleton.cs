using UnityEngine;

/// <summary>
/// Keeps the one instance of T in the scene reachable from anywhere; the class registers itself in
/// Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T instance;

    protected void Awake()
    {
        instance = (T)this;
    }
}
