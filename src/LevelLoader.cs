using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene named by a level, optionally behind the loading screen.
/// </summary>
public class LevelLoader : Singleton<LevelLoader>
{
    public UILevelLoading levelLoading;

    bool isLoadingShown;

    /// <summary>
    /// With showLoading the scene loads once the loading screen has faded in, and the screen fades out
    /// when the new scene has loaded.
    /// </summary>
    public void LoadLevel(GameLevels level, bool showLoading = false)
    {
        if (showLoading)
        {
            isLoadingShown = true;
            levelLoading.ShowLoading(() =>
            {
                SceneManager.LoadScene(level.ToString());
            });
        }
        else
            SceneManager.LoadScene(level.ToString());
    }

    void OnLevelWasLoaded(int level)
    {
        if (isLoadingShown)
        {
            isLoadingShown = false;
            levelLoading.HideLoading();
        }
    }
}
