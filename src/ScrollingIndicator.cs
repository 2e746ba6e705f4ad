/*
 * Scrolls a material's texture vertically to follow values passed to UpdateScroll. Freeze holds
 * the scroll for FreezeTime and then eases it over CatchUpDuration to where the rhythm maker says
 * it should be. isCatchingUp makes UpdateScroll ignore input until that tween completes. Init must
 * be called before Freeze.
 */
using UnityEngine;

public class ScrollingIndicator : MonoBehaviour
{
    public Transform IndicatorMarker;
    public float FreezeTime;
    public float CatchUpDuration;

    protected bool isCatchingUp = false;
    protected float currentValue = 0;
    protected RhythmMaker rhythmMaker;

    public float TempTweenVar;

    public virtual void Init(RhythmMaker rhythm)
    {
        rhythmMaker = rhythm;
    }

    public virtual void Freeze()
    {
        float catchUpDestValue = currentValue + (float)rhythmMaker.TimeToValue(FreezeTime + CatchUpDuration);

        TempTweenVar = currentValue;
        LeanTween.value(gameObject, TempTweenVar, catchUpDestValue, CatchUpDuration)
            .setDelay(FreezeTime)
            .setEase(LeanTweenType.easeInSine)
            .setOnUpdate((float val) =>
            {
                TempTweenVar = val;
                UpdateTexture(TempTweenVar);
            })
            .setOnComplete(() =>
            {
                isCatchingUp = false;
            });

        isCatchingUp = true;
    }

    public virtual void UpdateScroll(float value)
    {
        if (!isCatchingUp)
        {
            currentValue = value;
            UpdateTexture(currentValue);
        }
    }

    protected virtual void UpdateTexture(float value)
    {
        // The value is added to a base of 0.8333333 and whole units are dropped, so a value of 0.5
        // gives 1.3333333, which wraps to 0.3333333.
        var offset = 0.8333333f;

        // Our position scrolls up
        offset += value;

        // Wrap Around
        for (; offset >= 1; offset--)
            ;

        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, offset);
    }
}
