using UnityEngine;
using System;

public class UILevelLoading : MonoBehaviour
{
    public CanvasGroup cg;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Stops a fade still running, fades in from transparent over 0.2 s, then calls callBack, which
    /// must not be null.
    /// </summary>
    public void ShowLoading(Action callBack)
    {
        LeanTween.cancel(gameObject);
        cg.alpha = 0;
        gameObject.SetActive(true);
        LeanTween.value(gameObject, (float val) =>
        {
            cg.alpha = val;
        }, cg.alpha, 1, 0.2f).setOnComplete(() =>
         {
             callBack();
         });
    }

    public void HideLoading()
    {
        // Cancelling stops a fade-in still running, and its callback with it, before the 0.6 s
        // fade-out.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, (float val) =>
        {
            cg.alpha = val;
        }, cg.alpha, 0, 0.6f).setOnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
