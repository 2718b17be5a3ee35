using UnityEngine;

/// <summary>
/// Scene-wide single instance of T. Instance finds the T in the loaded scene; when there is none it
/// makes a GameObject with a T that is kept across scene loads. A destroyed instance is looked up
/// again on the next call.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    GameObject singleton = new GameObject(typeof(T).Name);
                    _instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }
            return _instance;
        }
    }
}
