using UnityEngine;

/// <summary>
/// Base of the game's singletons. Instance is found once in the loaded scenes and then kept. The object
/// registers with UISplashScreen when it awakes and unregisters when its Init is done, which fills the
/// splash screen's loading bar.
/// </summary>
public class Singleton<T> : MonoBehaviour, IInitCallBack where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();
            return instance;
        }
    }

    protected virtual void Awake()
    {
        UISplashScreen.RegisterSingleton(gameObject);
    }

    public virtual void Init(System.Action callBack)
    {
        UISplashScreen.UnRegisterSingleton(gameObject);
        callBack();
    }
}
