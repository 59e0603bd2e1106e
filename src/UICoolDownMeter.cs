/*
 * Shows a fill meter whenever ModeSwitch reports that this meter's ability was used. The meter
 * drains from full to empty over the cooldown, then hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoolDownMeter : MonoBehaviour
{
    public Image BGImg;
    public Image FillImg;
    public WavyAbilityType abilityCooldown;
    float coolDownTime;

    void Awake()
    {
        // EMP takes its duration from ModeSwitch, FTL uses 5 s, and any other type keeps 0.
        if (abilityCooldown == WavyAbilityType.EMP)
        {
            coolDownTime = ModeSwitch.empCoolDownTime;
        }

        if (abilityCooldown == WavyAbilityType.FTL)
        {
            coolDownTime = 5;
        }
    }

    void OnEnable()
    {
        Hide();
        // Subscribing only while enabled keeps a disabled meter from reacting to ability use.
        ModeSwitch.onAbilityUse += ModeSwitch_onAbilityUse;
    }
    void OnDisable()
    {
        ModeSwitch.onAbilityUse -= ModeSwitch_onAbilityUse;
    }

    private void Show()
    {
        BGImg.enabled = true;
        FillImg.enabled = true;
    }

    private void Hide()
    {
        BGImg.enabled = false;
        FillImg.enabled = false;
    }

    private void ModeSwitch_onAbilityUse(WavyAbilityType ability)
    {
        if(ability == abilityCooldown)
        {
            Show();
            FillImg.fillAmount = 1;
            LeanTween.value(gameObject, 1, 0, coolDownTime).setOnUpdate((float val) =>
            {
                FillImg.fillAmount = val;
            }).setOnComplete(() =>
            {
                Hide();
            });
        }
    }
}
