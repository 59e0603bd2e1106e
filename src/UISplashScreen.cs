/*
 * Runs the startup sequence. After 0.5 s, each active IInitCallBack under SingletonsParent is
 * initialised one at a time in hierarchy order, each waiting for its callback, and gameDataLoaded
 * fires once all are done. Meanwhile LoadGame sizes the loading bar to the registered singletons,
 * waits until UnRegisterSingleton has emptied the list, then loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class UISplashScreen : MonoBehaviour
{
    public Slider LoadingBarSlider;
    public GameObject SingletonsParent;
    Transform[] callByOrderGameObjects;

    public delegate void SplashScreenEvent();
    public static event SplashScreenEvent gameDataLoaded;

    static UISplashScreen _instance;

    static List<GameObject> singletonList = new List<GameObject>();
    void Awake()
    {
        _instance = this;
        LoadingBarSlider.value = 0;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    public static void RegisterSingleton(GameObject go)
    {
        singletonList.Add(go);
    }

    public static void UnRegisterSingleton(GameObject go)
    {
        // The bar is set before the entry is removed: with a maximum of 5, the first call shows 1
        // and the call with one entry left shows 5. It needs Awake to have set _instance.
        _instance.LoadingBarSlider.value = _instance.LoadingBarSlider.maxValue - singletonList.Count + 1;
        if (singletonList.Contains(go))
        {
            singletonList.Remove(go);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(LoadScriptsInOrder());

        LoadingBarSlider.minValue = 0;
        LoadingBarSlider.maxValue = singletonList.Count;

        while (singletonList.Count > 0)
        {
            yield return null;
        }
        Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.MainMenu);
    }

    IEnumerator LoadScriptsInOrder()
    {
        // The result includes SingletonsParent itself and lists children depth-first.
        callByOrderGameObjects = SingletonsParent.GetComponentsInChildren<Transform>();

        bool loaded = false;
        for (int i = 0; i < callByOrderGameObjects.Length; i++)
        {
            loaded = false;
            IInitCallBack icb = callByOrderGameObjects[i].GetComponent<IInitCallBack>();
            if(icb != null)
            {
                icb.Init(delegate {
                    loaded = true;
                });
                while (!loaded)
                {
                    yield return null;
                }
            }
            yield return null;
        }

        if (gameDataLoaded != null)
            gameDataLoaded();
    }
}
