/*
 * Switches the player between two modes and fires two abilities, driven by key presses in Update
 * or by the public methods. Other components learn of changes only through the static events
 * onModeSwitch and onAbilityUse. The current mode lives in the static currMode, so every instance
 * shares it. Start broadcasts Light so that subscribers begin in a known state, and each ability
 * has its own cooldown flag that a LeanTween timer clears.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModeSwitch : MonoBehaviour 
{

    public const float xrayDuration = 1.5f;
    public const float empDuration = 2f;


    public const float xrayCoolDownTime = 5f;
    public const float empCoolDownTime = 5f;

    public Image SwitchButtonImg;

    /// <summary>
    /// Set when an ability fires and cleared by a tween callback after that ability's cool-down
    /// time.
    /// </summary>
    bool xrayUnderCoolDown;
    bool empUnderCoolDown;

    public static WavyModeType currMode;

    public static event System.Action<WavyModeType> onModeSwitch;
    public static event System.Action<WavyAbilityType> onAbilityUse;

    void Start()
    {
        SwitchMode(WavyModeType.Light);

        SetButtonIcon();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
            SwitchModes();

        if (Input.GetKeyUp(KeyCode.E))
            UseAbility(WavyAbilityType.Xray);

        if (Input.GetKeyUp(KeyCode.R))
            UseAbility(WavyAbilityType.EMP);
    }

    void SwitchMode(WavyModeType mode)
    {
        // The event fires before currMode is updated, so a handler that reads ModeSwitch.currMode
        // during the callback still sees the previous mode.
        if (onModeSwitch != null)
            onModeSwitch(mode);

        currMode = mode;

        SetButtonIcon();
    }

    void SetButtonIcon()
    {
        switch (currMode)
        {
            case WavyModeType.Light:
                SwitchButtonImg.sprite = Singleton<SpritesManager>.Instance.GetUIIconFor("LightIcon");
                break;

            case WavyModeType.Sound:
                SwitchButtonImg.sprite = Singleton<SpritesManager>.Instance.GetUIIconFor("SoundIcon");
                break;
        }
    }

    void UseAbility(WavyAbilityType ability)
    {
        switch (ability)
        {
            case WavyAbilityType.Xray:

                // An ability fires, and onAbilityUse is raised, only while its flag is clear.
                // Pressing E at 0 s and again at 3 s ignores the second press, and the flag clears
                // once the 5 s value tween completes.
                if (!xrayUnderCoolDown)
                {
                    TriggerXray();

                    xrayUnderCoolDown = true;
                    LeanTween.value(gameObject, 1, 0, xrayCoolDownTime).setOnComplete(() =>
                    {
                        xrayUnderCoolDown = false;
                    });

                    if (onAbilityUse != null)
                        onAbilityUse(ability);
                }

                break;

            case WavyAbilityType.EMP:

                if (!empUnderCoolDown)
                {
                    TriggerEMP();

                    empUnderCoolDown = true;
                    LeanTween.value(gameObject, 1, 0, empCoolDownTime).setOnComplete(() =>
                    {
                        empUnderCoolDown = false;
                    });

                    if (onAbilityUse != null)
                        onAbilityUse(ability);
                }

                break;
        }
    }

    void TriggerXray()
    {
        LeanTween.value(gameObject, Time.timeScale, 0.1f, 0.2f).setOnComplete(() =>
        {
            LeanTween.value(gameObject, 1, 0, xrayDuration + 0.1f).setOnComplete(() => 
            { 
                LeanTween.value(gameObject, Time.timeScale, 1, 0.2f);
            });
        });

        LeanTween.value(gameObject, 1, 0, xrayDuration).setOnComplete(() =>
        {
        });
    }
    
    void TriggerEMP()
    {

    }

    #region EXPOSED METHODS

    /// <summary>
    /// Toggles between the two modes, and any other currMode value leaves the mode unchanged.
    /// </summary>
    public void SwitchModes()
    {
        if (currMode == WavyModeType.Light)
            SwitchToSound();
        else if (currMode == WavyModeType.Sound)
            SwitchToLight();
    }

    public void SwitchToLight()
    {
        SwitchMode(WavyModeType.Light);
    }

    public void SwitchToSound()
    {
        SwitchMode(WavyModeType.Sound);
    }

    public void UseXray()
    {
        UseAbility(WavyAbilityType.Xray);
    }

    public void UseEMP()
    {
        UseAbility(WavyAbilityType.EMP);
    }

    #endregion

}
