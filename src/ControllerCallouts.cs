using UnityEngine;

/// <summary>
/// Hints drawn on a controller model for the step the controls tutorial is on. The tutorial screen
/// hands itself over through Screen while it runs.
/// </summary>
public abstract class ControllerCallouts : MonoBehaviour
{
	protected ControlsTutorialScreen screen;

	protected ControlsTutorialScreen.State currentState;

	protected bool paused;

	public bool Disabled;

	public ControlsTutorialScreen Screen
	{
		get
		{
			return screen;
		}
		set
		{
			screen = value;
		}
	}

	public virtual void Reset()
	{
		screen = null;
		Disabled = false;
		paused = false;
		currentState = ControlsTutorialScreen.State.NotRunning;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}
}
