/*
 * Pulses the controller diagram parts that the current controls tutorial step asks the player to
 * use. Each frame it reads the tutorial screen's state, or the enum default when Disabled, and
 * resyncs every highlight when that state changes. It then sets which parts pulse. With no screen
 * every highlight stops. While paused, the highlights are left exactly as they were. Select and
 * deselect map to cross or circle depending on the platform's diagram button swap.
 */
using Assets.Scripts.Menu.ControlsTutorial;
using Assets.Scripts.Platform;
using UnityEngine;

public class TrackedControllerHighlights : ControllerCallouts
{
	public PulsingEmissive CrossButton;
	public PulsingEmissive CircleButton;
	public PulsingEmissive Rotate;
	public PulsingEmissive ChangeSel;
	public PulsingEmissive L1;
	public PulsingEmissive L2;
	public PulsingEmissive R1;
	public PulsingEmissive R2;

	/// <summary>
	/// Cross normally, circle when the platform swaps diagram buttons.
	/// </summary>
	protected PulsingEmissive SelectButton
	{
		get
		{
			if (AbstractPlatformUtil.Instance.SwapControllerDiagramButtons())
			{
				return CircleButton;
			}
			return CrossButton;
		}
	}

	protected PulsingEmissive DeselectButton
	{
		get
		{
			if (AbstractPlatformUtil.Instance.SwapControllerDiagramButtons())
			{
				return CrossButton;
			}
			return CircleButton;
		}
	}

	/// <summary>
	/// Clears the screen and all flags and returns to Waiting with every highlight off.
	/// </summary>
	public override void Reset()
	{
		screen = null;
		Disabled = false;
		paused = false;
		currentState = ControlsTutorialScreen.State.Waiting;
		SelectButton.Pulsing = false;
		DeselectButton.Pulsing = false;
		Rotate.Pulsing = false;
		ChangeSel.Pulsing = false;
		L1.Pulsing = false;
		L2.Pulsing = false;
		R1.Pulsing = false;
		R2.Pulsing = false;
	}

	protected void Update()
	{
		if (Screen == null)
		{
			SelectButton.Pulsing = false;
			DeselectButton.Pulsing = false;
			Rotate.Pulsing = false;
			ChangeSel.Pulsing = false;
			L1.Pulsing = false;
			L2.Pulsing = false;
			R1.Pulsing = false;
			R2.Pulsing = false;
			return;
		}
		if (paused)
		{
			return;
		}
		// When Disabled, the state is taken as default(State) instead of the screen's.
		ControlsTutorialScreen.State state = Disabled ? default(ControlsTutorialScreen.State) : Screen.CurrentState;
		if (currentState != state)
		{
			currentState = state;
			// All highlights are synced together only when the step changes.
			SelectButton.Sync();
			DeselectButton.Sync();
			Rotate.Sync();
			ChangeSel.Sync();
			L1.Sync();
			L2.Sync();
			R1.Sync();
			R2.Sync();
		}
		// Some steps pulse several parts. For example, CutWire lights both select and
		// change-selection.
		SelectButton.Pulsing = currentState == ControlsTutorialScreen.State.SelectBomb
			|| currentState == ControlsTutorialScreen.State.CutWire
			|| currentState == ControlsTutorialScreen.State.PlacingNewBomb
			|| currentState == ControlsTutorialScreen.State.SelectNewBombB
			|| currentState == ControlsTutorialScreen.State.PressButton;
		ChangeSel.Pulsing = currentState == ControlsTutorialScreen.State.CutWire
			|| currentState == ControlsTutorialScreen.State.PlacingNewBomb
			|| currentState == ControlsTutorialScreen.State.SelectNewBombB
			|| currentState == ControlsTutorialScreen.State.PressButton;
		DeselectButton.Pulsing = currentState == ControlsTutorialScreen.State.SelectNewBombA
			|| currentState == ControlsTutorialScreen.State.PressButtonDeselectWires
			|| currentState == ControlsTutorialScreen.State.DeselectAndFinish;
		Rotate.Pulsing = currentState == ControlsTutorialScreen.State.Rotate;
		// Inspect pulses all four shoulder buttons at once.
		bool inspecting = currentState == ControlsTutorialScreen.State.Inspect;
		L1.Pulsing = inspecting;
		L2.Pulsing = inspecting;
		R1.Pulsing = inspecting;
		R2.Pulsing = inspecting;
	}
}
