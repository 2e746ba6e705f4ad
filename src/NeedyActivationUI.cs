/*
 * Plays the "NeedyActivation" state on the assigned Animator; the ContextMenu attribute also
 * exposes it in the Inspector's component menu.
 */
using UnityEngine;

public class NeedyActivationUI : MonoBehaviour {

    public Animator NeedyActivationAnimator;

    [ContextMenu("PlayNeedyActivationAnimation")]
    public void PlayNeedyActivationAnimation()
    {
        NeedyActivationAnimator.Play("NeedyActivation");
    }
}
