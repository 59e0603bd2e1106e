/*
 * Shows a UI panel in one of two ways, chosen by openType: it slides MainUIContainer in from
 * off-screen while fading focusBG up to its stored colour, or it fades the CanvasGroup in. Awake
 * hides the CanvasGroup and caches the colours. Start first moves the panel out with
 * MoveUIContainerBack and then reveals it, and OnEnable repeats the reveal on later enables.
 * MoveUIContainerBack turns interaction off; only AnimComplete turns it back on, then raises the
 * static animComplete event with the object that finished. A CanvasGroup is required on the same
 * object, and Animate mode also needs MainUIContainer and focusBG.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class UIAnimator : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    AnimationType animType;
    [SerializeField]
    [HideInInspector]
    RectTransform MainUIContainer;
    [SerializeField]
    [HideInInspector]
    Image focusBG;

    [HideInInspector]
    [SerializeField]
    float fadeInSpeed;
    [HideInInspector]
    [SerializeField]
    float fadeOutSpeed;
    public enum AnimationType
    {
        FromTop,
        FromLeft,
        FromRight,
        FromBottom
    }

    public enum OpenType
    {
        Animate,
        Fade
    }

    public OpenType openType;
    public LeanTweenType smoothingCurveType;
    public LeanTweenType exitSmoothingCurve = LeanTweenType.easeInBack;
    float animSpeed = 0.4f;
    CanvasGroup cg;

    public delegate void UIAnimatorEvent(GameObject obj);
    public static event UIAnimatorEvent animComplete;
    public static event Action<GameObject> uiElementReturnedBack;

    Color zeroAlpha;
    Color normalColor;
    
    // Use this for initialization
    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
        if (openType == OpenType.Animate)
        {
            // normalColor is what ShowUIWithAnim restores; zeroAlpha is the same colour fully
            // transparent and is the target when hiding.
            normalColor = focusBG.color;
            zeroAlpha = new Color(focusBG.color.r, focusBG.color.g, focusBG.color.b, 0);
        }
        else
        {
            // Falls back to 0.1 s when no hide duration was set.
            if (fadeOutSpeed == 0)
                fadeOutSpeed = 0.1f;
        }
        cg.alpha = 0;
    }

    /// <summary>
    /// Guards OnEnable, which runs before Start. The first reveal is left to Start's callback, and
    /// only later enables call ShowUIWithAnim directly.
    /// </summary>
    bool firstTime = true;
    void Start()
    {
        if (openType == OpenType.Animate)
        {
            // The panel stays at alpha 0 while it moves off-screen, and alpha becomes 1 only once
            // it is out of view, so the slide-in is the first thing seen.
            MoveUIContainerBack(delegate
            {
                cg.alpha = 1;
                focusBG.color = zeroAlpha;
                firstTime = false;
                ShowUIWithAnim();
            }, 0.2f);
        }
        else
        {
            MoveUIContainerBack(delegate
            {
                firstTime = false;
                ShowUIWithAnim();
            }, 0.1f);
        }
    }

    void OnEnable()
    {
        if (!firstTime)
        {
            ShowUIWithAnim();
        }
    }

    public void MoveUIContainerBack(Action callBack, float speed = 0.35f, float delay = 0)
    {
        cg.interactable = false;
        if (openType == OpenType.Animate)
        {
            switch (animType)
            {
                case AnimationType.FromTop:
                    // Offsets are integer halves of the screen size plus 1000, so on a
                    // 1920-pixel-high screen the panel goes to y 1960. All these tweens ignore
                    // time scale, so they still run while the game is paused.
                    LeanTween.move(MainUIContainer, new Vector3(0, Screen.height / 2 + 1000, 0), speed)
                       .setOnComplete(callBack).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    LeanTween.color(focusBG.rectTransform, zeroAlpha, speed).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    break;
                case AnimationType.FromBottom:
                    LeanTween.move(MainUIContainer, new Vector3(0, -Screen.height / 2 - 1000, 0), speed)
                       .setOnComplete(callBack).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    LeanTween.color(focusBG.rectTransform, zeroAlpha, speed).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    break;
                case AnimationType.FromLeft:
                    LeanTween.move(MainUIContainer, new Vector3(-Screen.width / 2 - 1000, 0, 0), speed)
                       .setOnComplete(callBack).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    LeanTween.color(focusBG.rectTransform, zeroAlpha, speed).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    break;
                case AnimationType.FromRight:
                    LeanTween.move(MainUIContainer, new Vector3(Screen.width / 2 + 1000, 0, 0), speed)
                       .setOnComplete(callBack).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    LeanTween.color(focusBG.rectTransform, zeroAlpha, speed).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
                    break;
            }
        }
        else
        {
            // In Fade mode the speed argument is not used: fadeOutSpeed sets the duration, and the
            // callback runs once alpha reaches 0.
            LeanTween.value(gameObject, (float val) =>
             {
                 cg.alpha = val;
             }, cg.alpha, 0, fadeOutSpeed).setOnComplete(callBack).setEase(exitSmoothingCurve).setIgnoreTimeScale(true);
        }
    }

    void ShowUIWithAnim()
    {
        if (openType == OpenType.Animate)
        {
            LeanTween.color(focusBG.rectTransform, normalColor, animSpeed).setEase(smoothingCurveType).setIgnoreTimeScale(true);
            LeanTween.move(MainUIContainer, Vector3.zero, animSpeed).setEase(smoothingCurveType).setIgnoreTimeScale(true).setOnComplete(AnimComplete);
        }
        else
        {
            LeanTween.value(gameObject, (float val) =>
            {
                cg.alpha = val;
            }, cg.alpha, 1, fadeInSpeed).setEase(smoothingCurveType).setIgnoreTimeScale(true).setOnComplete(AnimComplete);
        }
    }

    /// <summary>
    /// Raises the static event with this object for every subscriber, and does nothing when there
    /// are none.
    /// </summary>
    public void UIElementReturnedBack()
    {
        if (uiElementReturnedBack != null)
            uiElementReturnedBack(gameObject);
    }
    
    void AnimComplete()
    {
        cg.interactable = true;
        if (animComplete != null)
            animComplete(gameObject);
    }
}
