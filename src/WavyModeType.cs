/// <summary>
/// The player's two modes; ModeSwitch toggles between them.
/// </summary>
public enum WavyModeType
{
    Light,
    Sound
}
