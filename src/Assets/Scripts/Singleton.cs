/*
 * Lazily provides one shared component per MonoBehaviour type T, adding it to a common container
 * object on first use of Instance and caching it in static fields kept separately for each T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    // Static variable to store the instance
    private static T _instance;

    private static bool instantiated;

    private static GameObject container;

    // Public property to access the instance
    public static T Instance
    {
        get
        {
            // Ensure only one instance is created
            if (_instance == null)
            {
                // This flag is set before AddComponent, so a recursive Instance call from T's
                // Awake ends here. It stays true afterwards, so a destroyed cached component also
                // lands here and gets null.
                if (instantiated)
                {
                    Debug.LogError("[ERROR] Prevented stack overflow from recursive call, maybe Instance was used in Awake of " + typeof(T) + "?");
                    return null;
                }

                if (container == null)
                {
                    container = SingletonContainer.GetContainer;
                }
                instantiated = true;

                _instance = container.AddComponent<T>();
            }
            return _instance;
        }

        set
        {
            // The setter only takes the value while nothing is cached, so later assignments are
            // ignored.
            if (_instance == null)
            {
                _instance = value;
            }
        }
    }

}
