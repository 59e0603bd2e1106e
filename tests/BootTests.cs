/*
 * Boots from the Splash scene and steps up to 100 frames until another scene loads, watching
 * UISplashScreen's private singleton list. It checks that objects leave the list in the order
 * LevelLoader, SpritesManager, ObjectPool, that the list is empty once MainMenu is loaded, and
 * that the loading bar ends full at 3 of 3.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void SplashInitsSingletonsInHierarchyOrderFillsTheBarThenLoadsMainMenu()
    {
        SceneManager.LoadScene("Splash");
        EngineHost.Step();
        List<GameObject> waiting = SplashList();
        Slider bar = Find<UISplashScreen>().LoadingBarSlider;
        List<string> unregistered = new List<string>();
        for (int frame = 0; frame < 100 && EngineHost.loadedScene == "Splash"; frame++)
        {
            // The snapshot is taken before the step, so Except yields only the objects removed
            // during that frame, in their list order.
            GameObject[] before = waiting.ToArray();
            EngineHost.Step();
            unregistered.AddRange(before.Except(waiting).Select(go => go.name));
            if (EngineHost.loadedScene == "MainMenu")
                Assert.Empty(waiting);
        }
        Assert.Equal(new[] { "LevelLoader", "SpritesManager", "ObjectPool" }, unregistered);
        Assert.Equal(3, bar.maxValue);
        Assert.Equal(3, bar.value);
        Assert.Equal("MainMenu", EngineHost.loadedScene);
    }
}
