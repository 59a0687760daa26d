using UnityEngine;

/// <summary>
/// Base of the client's singletons: the one component of type T in the scene, set when it wakes.
/// </summary>
public class zfMonoBehaviourSingleton<T> : MonoBehaviour where T : zfMonoBehaviourSingleton<T>
{
    /// <summary>The singleton; null until its component has woken.</summary>
    public static T Instance { get; private set; }

    /// <summary>
    /// Registers this component as the singleton; subclasses that override it call base.Awake().
    /// </summary>
    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
