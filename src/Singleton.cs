using UnityEngine;

/// <summary>
/// Singleton base for MonoBehaviours. A derived class that needs its own Awake must call
/// "base.Awake();" as the first line of it.
/// </summary>
/// <typeparam name="T"></typeparam>
[DefaultExecutionOrder(-50)]
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    /// <summary>
    /// Static property that points to the [only] instance of the derived class.
    /// </summary>
    public static T Instance { get { return instance; } }

    /// <summary>
    /// Registers the first instance; any further instance destroys its own GameObject.
    /// </summary>
    protected void Awake()
    {
        // The first instance to wake becomes Instance; DefaultExecutionOrder(-50) makes this run
        // before default scripts.
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            Debug.LogWarning("Multiple instances of the singleton type '" + instance.GetType() + "' were found. Deleting this instance");
            // Only the GameObject of the duplicate is destroyed; Instance keeps pointing to the
            // first one.
            Destroy(gameObject);
        }
    }

}   // END: class Singleton<T>
