using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with the example's scenes and layers registered.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        SplashList().Clear();
        ModeSwitch.currMode = WavyModeType.Light;
        Scenes.Register();
    }

    protected static List<GameObject> SplashList() =>
        (List<GameObject>)typeof(UISplashScreen).GetField("singletonList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>Boots from Splash to MainMenu, then loads the level.</summary>
    protected static void Boot(GameLevels level)
    {
        SceneManager.LoadScene("Splash");
        EngineHost.Run(1);
        if (level != GameLevels.MainMenu)
            SceneManager.LoadScene(level.ToString());
        EngineHost.Step();
        EngineHost.Step();
    }

    protected static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        EngineHost.SetKey(key, false);
        EngineHost.Step();
    }

    protected static void Hold(KeyCode key, float seconds)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Run(seconds);
        EngineHost.SetKey(key, false);
    }

    /// <summary>An active object with the components, fields set by the caller before activation.</summary>
    protected static GameObject Make(string name, GameObject parent, params System.Type[] components) => Scenes.Make(name, parent, components);
}
