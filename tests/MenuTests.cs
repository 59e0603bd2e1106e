/*
 * Covers the boot and the menus: a singleton Init that holds back the boot, loading Level1 through
 * the fading loading screen, cancelling that load, the ObjectPool's rules for reuse and
 * destruction, and the UI animators. Most tests first Boot to MainMenu and then advance time with
 * EngineHost.Run, reading values at chosen moments in the middle of fades. UIAnimator.animComplete
 * is static, so each test that subscribes to it unsubscribes before its asserts.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>An Init that calls back only when the test says so.</summary>
    class HeldInit : MonoBehaviour, IInitCallBack
    {
        public Action callBack;

        public void Init(Action callBack) => this.callBack = callBack;
    }

    [Fact]
    public void AnInitThatHasNotCalledBackHoldsTheNextOneAndMainMenu()
    {
        SceneManager.LoadScene("Splash");
        EngineHost.Step();
        HeldInit held = Find<PersistentObject>().gameObject.AddComponent<HeldInit>();
        EngineHost.Run(2);
        // After two seconds, three objects are still waiting in the singleton list and the scene
        // is still Splash. Once the stored callback is called, MainMenu is expected within half a
        // second.
        Assert.Equal(3, SplashList().Count);
        Assert.Equal("Splash", EngineHost.loadedScene);
        held.callBack();
        EngineHost.Run(0.5f);
        Assert.Equal("MainMenu", EngineHost.loadedScene);
    }

    [Fact]
    public void LoadFirstFadesTheLoadingScreenInLoadsLevel1AndFadesItOut()
    {
        Boot(GameLevels.MainMenu);
        GameObject persistent = Find<PersistentObject>().gameObject;
        UILevelLoading loading = Singleton<LevelLoader>.Instance.levelLoading;
        Find<HelperMethods>().LoadFirst();
        // The timeline: at 0.1 s the scene is still MainMenu and the loading screen's alpha is
        // between 0.3 and 0.7. By 0.3 s Level1 is loaded, and by 1.0 s the screen has faded to 0
        // and is inactive.
        EngineHost.Run(0.1f);
        Assert.Equal("MainMenu", EngineHost.loadedScene);
        Assert.InRange(loading.cg.alpha, 0.3f, 0.7f);
        EngineHost.Run(0.2f);
        Assert.Equal("Level1", EngineHost.loadedScene);
        EngineHost.Run(0.7f);
        Assert.Equal(0f, loading.cg.alpha);
        Assert.False(loading.gameObject.activeSelf);
        // Going back to Splash must not add a second object tagged PersistentObject: the only one
        // found is the object from the first boot.
        SceneManager.LoadScene("Splash");
        EngineHost.Step();
        Assert.Equal(new[] { persistent }, GameObject.FindGameObjectsWithTag("PersistentObject"));
    }

    [Fact]
    public void HidingTheLoadingScreenDuringItsFadeInCancelsTheLoad()
    {
        Boot(GameLevels.MainMenu);
        Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.Level1, true);
        EngineHost.Run(0.1f);
        // The loading screen is hidden while it is still fading in. A second later the scene must
        // still be MainMenu and the screen inactive, so the load never happens.
        Singleton<LevelLoader>.Instance.levelLoading.HideLoading();
        EngineHost.Run(1);
        Assert.Equal("MainMenu", EngineHost.loadedScene);
        Assert.False(Singleton<LevelLoader>.Instance.levelLoading.gameObject.activeSelf);
    }

    /// <summary>
    /// Makes a prefab for the pool with a PoolItem whose isSingleUse flag decides whether a
    /// returned copy is kept or destroyed.
    /// </summary>
    static GameObject Prefab(string name, bool isSingleUse, params Type[] components)
    {
        GameObject prefab = Make(name, null, components);
        prefab.AddComponent<PoolItem>().isSingleUse = isSingleUse;
        return prefab;
    }

    [Fact]
    public void ThePoolHandsOutReturnedCopiesAgainAndDestroysSingleUseAndSurplusOnes()
    {
        Boot(GameLevels.MainMenu);
        ObjectPool pool = Find<ObjectPool>();
        pool.pools = new[] { new ObjectPool.Pool { name = "Test", prefabs = new[] { Prefab("Reusable", false), Prefab("Single", true) } } };
        GameObject first = pool.GetItemFromPool("Test", "Reusable");
        GameObject second = pool.GetItemFromPool("Test", "Reusable");
        Assert.True(first.activeSelf && second.activeSelf && first != second);
        pool.ReturnItemToPool(first);
        pool.ReturnItemToPool(second);
        Assert.False(first.activeSelf);
        // With == null, Unity treats a destroyed object as null. Here the pool keeps one returned
        // Reusable, deactivated, and destroys the surplus second copy; the kept one is then handed
        // out again.
        Assert.True(second == null);
        Assert.Same(first, pool.GetItemFromPool("Test", "Reusable"));
        GameObject single = pool.GetItemFromPool("Test", "Single");
        pool.ReturnItemToPool(single);
        Assert.True(single == null);
    }

    [Fact]
    public void AnEnterAnimatorMarkedToReturnGoesBackToThePoolWhenItsAnimationEnds()
    {
        Boot(GameLevels.MainMenu);
        ObjectPool pool = Find<ObjectPool>();
        GameObject prefab = Prefab("Popup", false, typeof(RectTransform), typeof(UIComponentEnterAnimator));
        UIComponentEnterAnimator enter = prefab.GetComponent<UIComponentEnterAnimator>();
        enter.isAutoReturnToPoolAfterAnim = true;
        enter.animType = UIComponentEnterAnimator.AnimType.FadeOutMovingUp;
        enter.animSpeed = UIComponentEnterAnimator.AnimSpeed.Fast;
        pool.pools = new[] { new ObjectPool.Pool { name = "UI", prefabs = new[] { prefab } } };
        GameObject popup = pool.GetItemFromPool("UI", "Popup");
        // With FadeOutMovingUp at Fast speed, the popup is still active at 0.4 s, with its y
        // between 1 and 99. By 0.6 s it is inactive and back in the pool, since the next request
        // returns the same object.
        EngineHost.Run(0.4f);
        Assert.True(popup.activeSelf);
        Assert.InRange(popup.transform.localPosition.y, 1, 99);
        EngineHost.Run(0.2f);
        Assert.False(popup.activeSelf);
        Assert.Same(popup, pool.GetItemFromPool("UI", "Popup"));
    }

    [Fact]
    public void TheMenuSlidesAndFadesInAndHoverBobs()
    {
        GameObject completed = null;
        UIAnimator.UIAnimatorEvent onComplete = go => completed = go;
        UIAnimator.animComplete += onComplete;
        Boot(GameLevels.MainMenu);
        UIAnimator panel = Find<UIAnimator>();
        // Right after boot the panel's CanvasGroup is not interactable. After one second
        // animComplete has fired with this panel, which is then interactable at alpha 1, and the
        // menu's Image, UIComponentAnimator and UIComponentEnterAnimator have reached their end
        // values.
        Assert.False(panel.GetComponent<CanvasGroup>().interactable);
        EngineHost.Run(1);
        UIAnimator.animComplete -= onComplete;
        Assert.Same(panel.gameObject, completed);
        Assert.True(panel.GetComponent<CanvasGroup>().interactable);
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.6f, Find<Image>().color.a, 3);
        Assert.Equal(new Vector3(0, 300, 0), Find<UIComponentAnimator>().transform.localPosition);
        Assert.Equal(Vector3.one, Find<UIComponentEnterAnimator>().transform.localScale);
        Assert.Equal(1f, Find<UIComponentEnterAnimator>().CG.alpha);
        GameObject hover = Make("Hover", null, typeof(Hover));
        hover.transform.position = new Vector3(0, 2, 0);
        hover.SetActive(true);
        EngineHost.Run(0.5f);
        // The expected height is the starting y of 2 plus the sine of the time since the level
        // loaded, not of the 0.5 s the Hover ran, so the bob follows the level clock.
        Assert.Equal(2 + Mathf.Sin(Time.timeSinceLevelLoad), hover.transform.position.y, 3);
    }

    [Fact]
    public void AFadingPanelEndsShownAndInteractableAndMovingItBackBlocksInput()
    {
        int completed = 0;
        UIAnimator.UIAnimatorEvent onComplete = go => completed++;
        UIAnimator.animComplete += onComplete;
        GameObject go = Make("Panel", null, typeof(RectTransform), typeof(CanvasGroup), typeof(UIAnimator));
        UIAnimator panel = go.GetComponent<UIAnimator>();
        panel.openType = UIAnimator.OpenType.Fade;
        // fadeInSpeed is set by name through Scenes.SetField before the object is activated, so
        // the fade uses 0.3 from its first frame.
        Scenes.SetField(panel, "fadeInSpeed", 0.3f);
        go.SetActive(true);
        EngineHost.Run(0.5f);
        UIAnimator.animComplete -= onComplete;
        Assert.Equal(1, completed);
        Assert.True(go.GetComponent<CanvasGroup>().interactable);
        Assert.Equal(1f, go.GetComponent<CanvasGroup>().alpha);
        bool movedBack = false;
        // Moving the panel back turns off interactable at once, in the same call. Its callback and
        // the fall of alpha to 0 come within 0.2 s.
        panel.MoveUIContainerBack(() => movedBack = true);
        Assert.False(go.GetComponent<CanvasGroup>().interactable);
        EngineHost.Run(0.2f);
        Assert.True(movedBack);
        Assert.Equal(0f, go.GetComponent<CanvasGroup>().alpha);
    }
}
