using InControl;
using UnityEngine;

/// <summary>
/// Headset with one pointing remote: the remote's ray selects, its click interacts and its back
/// button backs out. The rig mounts this object on the hand.
/// </summary>
public class ThreeDOFControls : AbstractControls
{
	protected virtual void Update()
	{
		KTInputManager inputManager = KTInputManager.Instance;
		if (!inputManager.IsActiveController(this) || !IsInteractionAllowed)
		{
			return;
		}

		RaycastHit hit;
		// Selectable areas are on layer 11; the laser reaches no further than the hub allows.
		if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, inputManager.MaxLaserDistance, 1 << 11))
		{
			SelectableArea area = hit.collider.GetComponent<SelectableArea>();
			if (area != null && area.Selectable != null)
			{
				inputManager.Select(area.Selectable);
			}
		}

		InputDevice device = KTInputManager.CurrentDevice;
		if (device.Action1.WasPressed)
		{
			inputManager.SelectableManager.HandleInteract();
		}
		if (device.Action1.WasReleased && inputManager.GetCurrentSelectable() != null)
		{
			inputManager.GetCurrentSelectable().OnInteractEnded();
		}
		if (device.Action2.WasPressed)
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
