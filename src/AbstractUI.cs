/*
 * Shows and hides a UI panel with LeanTween tweens. FadeIn activates the object, grows Content
 * from 85% to full size and raises the CanvasGroup alpha from 0 to 1 over 0.2 s, then enables
 * interaction. FadeOut disables interaction at once, lowers alpha from 1 to 0 over 0.13 s, then
 * deactivates the object. Two flags record the direction, so repeating a call that is already
 * under way does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Platform;

public abstract class AbstractUI : MonoBehaviour
{
    private static float fadeInDuration = .2f;
    private static float fadeOutDuration = .13f;
    /// <summary>
    /// When set, FadeIn and FadeOut pause the editor through Debug.Break before doing anything
    /// else.
    /// </summary>
    public bool Break;

    [SerializeField]
    private RectTransform Content;
    [SerializeField]
    private CanvasGroup CanvasGroup;
    /// <summary>
    /// Both start false, so the first FadeIn or FadeOut always runs; each fade sets one and clears
    /// the other.
    /// </summary>
    protected bool isFadingOrFadedIn;
    protected bool isFadingOrFadedOut;

    protected AbstractUI()
    {
    }

    void Start()
    {
        var mainCamera = AbstractPlatformUtil.Instance.PlayerController.GetMainCamera();
        var canvas = GetComponent<Canvas>();
        canvas.worldCamera = mainCamera;
    }

    public void FadeIn()
    {
        if (Break)
        {
            Debug.Break();
        }
        if (isFadingOrFadedIn)
        {
            return;
        }
        isFadingOrFadedIn = true;
        isFadingOrFadedOut = false;
        // Cancelling here keeps a pending fade-out from reaching OnFadeOutComplete and
        // deactivating the panel after it has been faded back in.
        LeanTween.cancel(Content.gameObject);
        LeanTween.cancel(CanvasGroup.gameObject);
        // The flags are already updated, so an OnEnable in a subclass, run by this activation,
        // sees isFadingOrFadedOut as false.
        gameObject.SetActive(true);
        Content.localScale = Vector3.one * .85f;
        LeanTween.scale(Content.gameObject, Vector3.one, AbstractUI.fadeInDuration);
        CanvasGroup.alpha = 0.0f;
        LeanTween.value(CanvasGroup.gameObject, alpha => { CanvasGroup.alpha = alpha; }, CanvasGroup.alpha, 1.0f, AbstractUI.fadeInDuration).setEase(LeanTweenType.easeInOutQuad).setOnComplete(OnFadeInComplete);
    }

    protected void OnFadeInComplete()
    {
        CanvasGroup.interactable = true;
    }

    public void FadeOut()
    {
        if (Break)
        {
            Debug.Break();
        }
        if (isFadingOrFadedOut)
        {
            return;
        }
        isFadingOrFadedIn = false;
        isFadingOrFadedOut = true;
        CanvasGroup.alpha = 1.0f;
        CanvasGroup.interactable = false;
        LeanTween.cancel(Content.gameObject);
        LeanTween.cancel(CanvasGroup.gameObject);

        LeanTween.value(CanvasGroup.gameObject, alpha => { CanvasGroup.alpha = alpha; }, CanvasGroup.alpha, 0.0f, AbstractUI.fadeOutDuration).setEase(LeanTweenType.easeInOutQuad).setOnComplete(OnFadeOutComplete);
    }

    protected void OnFadeOutComplete()
    {
        gameObject.SetActive(false);
    }

    public void CancelTweens()
    {
        LeanTween.cancel(Content.gameObject);
        LeanTween.cancel(CanvasGroup.gameObject);
        // Callbacks of the cancelled tweens never run, so alpha, scale and active state stay where
        // they were; clearing both flags lets the next FadeIn or FadeOut proceed.
        isFadingOrFadedIn = false;
        isFadingOrFadedOut = false;
    }
}
