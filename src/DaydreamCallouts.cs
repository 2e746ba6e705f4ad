/*
 * Shows one controller callout per step of the controls tutorial. Each Update maps the screen's
 * state, or NotRunning while Disabled, and acts only when that differs from the last state seen.
 * On a change it hides all three callouts, then shows the touch-pad click, the app button or the
 * touch-pad swipe, depending on the step. States outside those groups leave everything hidden.
 * With no Screen, every frame hides all three.
 */
using UnityEngine;

public class DaydreamCallouts : ControllerCallouts
{
    public GameObject TouchPadSwipeText;
    public GameObject AppButtonText;
    public GameObject TouchPadClickText;
    public GameObject TouchPadSwipe;
    public GameObject AppButton;
    public GameObject TouchPadClick;

    private void Update()
    {
        if (Screen == null)
        {
            HideAll();
            return;
        }

        // Mapping Disabled to NotRunning makes disabling count as a state change. That clears the
        // callouts, since NotRunning shows none.
        ControlsTutorialScreen.State adjustedState = Disabled ? ControlsTutorialScreen.State.NotRunning : Screen.CurrentState;
        if (currentState != adjustedState)
        {
            HideAll();

            currentState = adjustedState;

            if (currentState == ControlsTutorialScreen.State.SelectBomb
                || currentState == ControlsTutorialScreen.State.CutWire
                || currentState == ControlsTutorialScreen.State.PlacingNewBomb
                || currentState == ControlsTutorialScreen.State.SelectNewBombB
                || currentState == ControlsTutorialScreen.State.PressButton)
            {
                TouchPadClick.SetActive(true);
            }

            if (currentState == ControlsTutorialScreen.State.SelectNewBombA
                || currentState == ControlsTutorialScreen.State.PressButtonDeselectWires
                || currentState == ControlsTutorialScreen.State.DeselectAndFinish)
            {
                AppButton.SetActive(true);
            }

            if (currentState == ControlsTutorialScreen.State.Rotate)
            {
                TouchPadSwipe.SetActive(true);
            }
        }
    }

    private void HideAll()
    {
        TouchPadSwipe.SetActive(false);
        TouchPadClick.SetActive(false);
        AppButton.SetActive(false);
    }
}
