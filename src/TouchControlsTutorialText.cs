/*
 * Shows the prompt text that matches the tutorial screen's current state. Awake hides every
 * prompt, and each LateUpdate reads Screen.CurrentState, fading in the texts for that state and
 * fading out all others. CutWireText also covers PlacingNewBomb, SelectNewBombText stays up
 * through both SelectNewBomb states beside the A or B text, and in Waiting every text fades out.
 */
using UnityEngine;
using TMPro;

public class TouchControlsTutorialText : ControlsTutorialTextBase
{
	public TouchControlsTutorialScreen Screen;

	public VisualPing VisualPing;

	public TextMeshPro SelectBombText;

	public TextMeshPro CutWireText;

	public TextMeshPro SelectNewBombText;

	public TextMeshPro SelectNewBombAText;

	public TextMeshPro SelectNewBombBText;

	public TextMeshPro PressButtonText;

	public TextMeshPro PressButtonDeselectWiresText;

	public TextMeshPro RotateText;

	public TextMeshPro DeselectAndFinishText;

	protected TouchControlsTutorialScreen.State currentState;

	/// <summary>
	/// Every prompt starts hidden so nothing shows before the first state change.
	/// </summary>
	protected void Awake()
	{
		SetTextInvisible(SelectBombText);
		SetTextInvisible(CutWireText);
		SetTextInvisible(SelectNewBombText);
		SetTextInvisible(SelectNewBombAText);
		SetTextInvisible(SelectNewBombBText);
		SetTextInvisible(PressButtonText);
		SetTextInvisible(PressButtonDeselectWiresText);
		SetTextInvisible(RotateText);
		SetTextInvisible(DeselectAndFinishText);
	}

	/// <summary>
	/// While paused, the texts stay as they are rather than fading.
	/// </summary>
	protected void LateUpdate()
	{
		if (paused)
		{
			return;
		}
		if (currentState != Screen.CurrentState)
		{
			currentState = Screen.CurrentState;
		}
		if (currentState == TouchControlsTutorialScreen.State.SelectBomb)
		{
			FadeInText(SelectBombText);
		}
		else
		{
			FadeOutText(SelectBombText);
		}
		// The cut-wire prompt stays up through PlacingNewBomb, while Bomb2 is animating in.
		if (currentState == TouchControlsTutorialScreen.State.CutWire || currentState == TouchControlsTutorialScreen.State.PlacingNewBomb)
		{
			FadeInText(CutWireText);
		}
		else
		{
			FadeOutText(CutWireText);
		}
		// This general prompt shows alongside the A or B text, so two prompts are visible in those
		// states.
		if (currentState == TouchControlsTutorialScreen.State.SelectNewBombA || currentState == TouchControlsTutorialScreen.State.SelectNewBombB)
		{
			FadeInText(SelectNewBombText);
		}
		else
		{
			FadeOutText(SelectNewBombText);
		}
		if (currentState == TouchControlsTutorialScreen.State.SelectNewBombA)
		{
			FadeInText(SelectNewBombAText);
		}
		else
		{
			FadeOutText(SelectNewBombAText);
		}
		if (currentState == TouchControlsTutorialScreen.State.SelectNewBombB)
		{
			FadeInText(SelectNewBombBText);
		}
		else
		{
			FadeOutText(SelectNewBombBText);
		}
		if (currentState == TouchControlsTutorialScreen.State.PressButton)
		{
			FadeInText(PressButtonText);
		}
		else
		{
			FadeOutText(PressButtonText);
		}
		if (currentState == TouchControlsTutorialScreen.State.PressButtonDeselectWires)
		{
			FadeInText(PressButtonDeselectWiresText);
		}
		else
		{
			FadeOutText(PressButtonDeselectWiresText);
		}
		if (currentState == TouchControlsTutorialScreen.State.Rotate)
		{
			FadeInText(RotateText);
		}
		else
		{
			FadeOutText(RotateText);
		}
		// DeselectAndFinish is the last state, so its prompt stays until the screen transitions
		// away.
		if (currentState == TouchControlsTutorialScreen.State.DeselectAndFinish)
		{
			FadeInText(DeselectAndFinishText);
		}
		else
		{
			FadeOutText(DeselectAndFinishText);
		}
	}
}
