/// <summary>
/// Abilities that ModeSwitch raises through onAbilityUse.
/// </summary>
public enum WavyAbilityType
{
    Xray,
    EMP,
    FTL
}
