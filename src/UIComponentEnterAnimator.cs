/*
 * Plays an entry effect on a UI element each time it becomes active. The effect is either a scale
 * from 3 or from 0.5 to 1 while fading in, or a 100-unit upward move while fading out. Start
 * caches the CanvasGroup and RectTransform and plays the first run; OnEnable plays later runs,
 * guarded by isFirst because OnEnable runs before Start. When the scale or move tween ends, the
 * static enterAnimComplete event fires. If isAutoReturnToPoolAfterAnim is set, the object then
 * goes back to the shared ObjectPool.
 */
using UnityEngine;
using System;

public class UIComponentEnterAnimator : MonoBehaviour
{
    public CanvasGroup CG;
    public enum AnimType
    {
        BigToNormal,
        SmallToNormal,
        FadeOutMovingUp
    }
    /// <summary>
    /// Each value is divided by speedFactorForScale or speedFactorForFade to give seconds. Normal
    /// gives 0.5 s for the scale types and 1 s for FadeOutMovingUp; Slow gives 1 s and 2 s; Fast
    /// gives 0.25 s and 0.5 s.
    /// </summary>
    public enum AnimSpeed
    {
        Normal = 2,
        Slow = 4,
        Fast = 1
    }

    const float speedFactorForScale = 4;
    const float speedFactorForFade = 2;

    public AnimType animType;
    public AnimSpeed animSpeed;

    public float animDelay;

    public static event Action<GameObject> enterAnimComplete;

    public bool isAutoReturnToPoolAfterAnim;

    RectTransform rt;

    void OnEnable()
    {
        if (!isFirst)
        {
            AnimEnter();
        }
    }

    float bigScale = 3;
    float smallScale = 0.5f;

    bool isFirst = true;
    void Start()
    {
        if(CG == null)
            CG = GetComponent<CanvasGroup>();

        rt = transform as RectTransform;

        AnimEnter();
        isFirst = false;
    }

    void AnimEnter()
    {
        if (CG != null)
            CG.alpha = 0;

		// A value tween from 0 to 1 serves only as a timer for the delay. Alpha was set to 0
		// first, so the element stays hidden while it waits.
		if (animDelay != 0)
			LeanTween.value (gameObject, 0, 1, animDelay).setOnComplete (() => {
				ExecuteAnim();
			});
		else
        	ExecuteAnim();
    }

    void ExecuteAnim()
    {
        switch (animType)
        {
            case AnimType.BigToNormal:
                LeanTween.value(gameObject, (float val) =>
                {
                    rt.localScale = new Vector3(val, val, val);
                }, bigScale, 1, (float)animSpeed / speedFactorForScale).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
                {
                    // Only the scale or move tween carries this callback; the alpha tween runs for
                    // the same time without one.
                    if (enterAnimComplete != null)
                        enterAnimComplete(gameObject);

                    if (isAutoReturnToPoolAfterAnim)
                        Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject);
                });

                if (CG != null)
                {
                    CG.alpha = 0;
                    LeanTween.value(gameObject, (float val) =>
                    {
                        CG.alpha = val;
                    }, 0, 1, (float)animSpeed / speedFactorForScale).setEase(LeanTweenType.easeInCubic);
                }
                break;
            case AnimType.SmallToNormal:
                LeanTween.value(gameObject, (float val) =>
                {
                    rt.localScale = new Vector3(val, val, val);
                }, smallScale, 1, (float)animSpeed / speedFactorForScale).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
                {
                    if (enterAnimComplete != null)
                        enterAnimComplete(gameObject);

                    if (isAutoReturnToPoolAfterAnim)
                        Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject);
                });

                if (CG != null)
                {
                    CG.alpha = 0;
                    LeanTween.value(gameObject, (float val) =>
                    {
                        CG.alpha = val;
                    }, CG.alpha, 1, (float)animSpeed / speedFactorForScale).setEase(LeanTweenType.easeInCubic);
                }
                break;
            case AnimType.FadeOutMovingUp:
                // Starts from the current local position, so the rise is relative to wherever the
                // object is when the animation runs.
                Vector3 pos = rt.localPosition;
                LeanTween.value(gameObject, (float val) =>
                {
                    rt.localPosition = new Vector3(pos.x, val, pos.z);
                }, pos.y, pos.y + 100, (float)animSpeed / speedFactorForFade).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
                {
                    if (enterAnimComplete != null)
                        enterAnimComplete(gameObject);

                    if (isAutoReturnToPoolAfterAnim)
                        Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject);
                });

                if (CG != null)
                {
                    CG.alpha = 1;
                    LeanTween.value(gameObject, (float val) =>
                    {
                        CG.alpha = val;
                    }, CG.alpha, 0, (float)animSpeed / speedFactorForFade).setEase(LeanTweenType.easeOutSine);
                }
                break;
        }
    }
}
