using UnityEngine;

public class DifficultyIndicator : MonoBehaviour
{
    public GameObject Needle;
    public AdjustableIntensityLED RedLED;
    public float MinDifficultyRotation;
    public float MaxDifficultyRotation;

    public float NeedleTime = 0.1f;
    public LeanTweenType TweenType = LeanTweenType.linear;

    protected float difficulty = 0f;
    public float Difficulty {
        get { return difficulty; }
        set
        {
            difficulty = value;
            // Maps difficulty 0..10 linearly onto the rotation range: 5 gives the midpoint.
            float rotation = Mathf.Clamp(MinDifficultyRotation + (difficulty / 10) * (MaxDifficultyRotation - MinDifficultyRotation), MinDifficultyRotation, MaxDifficultyRotation);
            LeanTween.rotateLocal(Needle.gameObject, new Vector3(0, rotation, 0), NeedleTime).setEase(TweenType);

            // Hide the LED if the level is safe
            if (difficulty < 6)
            {
                RedLED.SetIntensity(0f, 0.1f, true);
            }
            // Otherwise make it blink at an increasing rate as the danger rises
            else
            {
                // Difficulty 6 gives 0.3 s and 10 gives 0.1 s, so higher difficulty blinks faster.
                float blinkRate = Mathf.Clamp(0.1f + (1f - (difficulty / 10)) * 0.5f, 0.1f, 0.5f);
                RedLED.Blink(blinkRate, 1f);
            }
        }
    }

    public void Configure(float secondsToSolve, int moduleCount, bool needyIncluded, bool hardcoreMode)
    {
        // With moduleCount of zero the division gives infinity, so the difficulty comes out as 0.
        float minutesPerModule = (secondsToSolve / 60) / moduleCount;
        // Grows quickly as time per module drops: 1 minute gives e - 1, about 1.72, and 0.5
        // minutes about 6.39.
        float score = Mathf.Exp(1f / minutesPerModule) - 1f;

        // Adjust score to take needy modules into account
        if (needyIncluded)
        {
            score++;
        }

        // Adjust score to take hardcore mode into account
        if (hardcoreMode)
        {
            score = score + 2;
        }

        Difficulty = Mathf.Clamp(score, 0, 10);
    }
}
