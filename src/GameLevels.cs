/// <summary>
/// Each value's name is the name of its scene.
/// </summary>
public enum GameLevels
{
    MainMenu,
    Level1,
    TestEffects
}
