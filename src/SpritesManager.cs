using UnityEngine;

/// <summary>
/// Holds the UI icons, looked up by sprite name.
/// </summary>
public class SpritesManager : Singleton<SpritesManager>
{
    public Sprite[] uiIcons;

    public Sprite GetUIIconFor(string iconName)
    {
        return System.Array.Find(uiIcons, icon => icon.name == iconName);
    }
}
