/*
 * Highlights the enemy when abilities are used on it. An X-ray use shows a cyan highlight that can
 * be seen through other objects for 2 seconds. Entering a trigger tagged EMP sets the Animator's
 * Disabled flag and shows a red highlight for 5 seconds.
 */
using UnityEngine;

public class EnemyAbilitiesListener : MonoBehaviour {

    HighlightingSystem.Highlighter highlighter;
    Animator anim;

    void Awake()
    {
        highlighter = GetComponent<HighlightingSystem.Highlighter>();
        anim = GetComponent<Animator>();

        highlighter.seeThrough = true;
    }

    void OnEnable()
    {
        ModeSwitch.onAbilityUse += ModeSwitch_onAbilityUse;
    }

    void OnDisable()
    {
        ModeSwitch.onAbilityUse -= ModeSwitch_onAbilityUse;
    }

    void ModeSwitch_onAbilityUse(WavyAbilityType ability)
    {
        switch (ability)
        {
            case WavyAbilityType.Xray:

                highlighter.ConstantOn(Color.cyan, 0.25f);
                // The value tween serves only as a timer, and its completion callback turns the
                // highlight off.
                LeanTween.value(gameObject, 1, 0, 2).setOnComplete(() => 
                { 
                     highlighter.ConstantOff(0.25f);
                });

                break;

            case WavyAbilityType.EMP:

                break;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("EMP"))
        {
            anim.SetBool("Disabled", true);
            highlighter.ConstantOn(Color.red, 0.25f);
            LeanTween.value(gameObject, 1, 0, 5).setOnComplete(() =>
            {
                highlighter.ConstantOff(0.25f);
            });
        }
    }

}
