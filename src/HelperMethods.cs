/*
 * Exposes two methods that ask the LevelLoader singleton to load a fixed level, each passing true.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelperMethods : MonoBehaviour 
{
    public void LoadTestEffects()
    {
        Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.TestEffects, true);
    }

    public void LoadFirst()
    {
        Singleton<LevelLoader>.Instance.LoadLevel(GameLevels.Level1, true);
    }

}
