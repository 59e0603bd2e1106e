/*
 * Plays particle effects for the player's mode and ability events. Each mode switch stops both
 * mode systems before starting the new one, while ability effects simply play on top. The null
 * checks skip any system left unassigned.
 */
using UnityEngine;

public class PlayerVFX : MonoBehaviour 
{
    public ParticleSystem lightPS, soundPS, empPS, xrayPS;

    void OnEnable()
    {
        ModeSwitch.onModeSwitch += ModeSwitch_onModeSwitch;
        ModeSwitch.onAbilityUse += ModeSwitch_onAbilityUse;
    }

    void OnDisable()
    {
        ModeSwitch.onModeSwitch -= ModeSwitch_onModeSwitch;
        ModeSwitch.onAbilityUse -= ModeSwitch_onAbilityUse;
    }

    void ModeSwitch_onAbilityUse(WavyAbilityType ability)
    {
        switch (ability)
        {
            case WavyAbilityType.EMP:
                if (empPS != null)
                    empPS.Play(true);
                break;

            case WavyAbilityType.Xray:
                if (xrayPS != null)
                    xrayPS.Play(true);
                break;
        }
    }

    void ModeSwitch_onModeSwitch(WavyModeType mode)
    {
        // Stopping first means that at most one of the light and sound effects runs after a
        // switch, even when the same mode is sent again.
        StopAllModePS();
        switch (mode)
        {
            case WavyModeType.Light:
                if (lightPS != null)
                    lightPS.Play(true);
                break;

            case WavyModeType.Sound:
                if (soundPS != null)
                    soundPS.Play(true);
                break;
        }
    }

    void StopAllModePS()
    {
        if (lightPS != null)
            lightPS.Stop(true);

        if (soundPS != null)
            soundPS.Stop(true);
    }
}
