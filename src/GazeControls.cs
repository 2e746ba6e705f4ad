using UnityEngine;

/// <summary>
/// Headset without hand controllers: what the player looks at is selected (the GazeTracker on the
/// head reports it), a tap interacts and the back button backs out.
/// </summary>
public class GazeControls : AbstractControls
{
	protected Selectable gazedSelectable;

	public void Select(Selectable selectable)
	{
		gazedSelectable = selectable;
		KTInputManager.Instance.Select(selectable);
	}

	/// <summary>
	/// Looking away drops the highlight; the selection stays for the next tap.
	/// </summary>
	public void Deselect()
	{
		if (gazedSelectable != null)
		{
			gazedSelectable.SetHighlight(false);
			gazedSelectable = null;
		}
	}

	protected void Update()
	{
		KTInputManager inputManager = KTInputManager.Instance;
		if (!inputManager.IsActiveController(this) || !IsInteractionAllowed)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0) && gazedSelectable != null)
		{
			inputManager.SelectableManager.HandleInteract();
		}
		if (Input.GetMouseButtonUp(0) && inputManager.GetCurrentSelectable() != null)
		{
			inputManager.GetCurrentSelectable().OnInteractEnded();
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			inputManager.HandleCancel();
		}
	}

	public override void ResetRotation()
	{
	}

	public override bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		return true;
	}

	public override bool HighlightOnInteraction()
	{
		return true;
	}
}
