/*
 * Game-side replacement for KMHoldable. Before base Awake it copies proxy settings into every
 * child ModSelectable. It then wires the proxy's axis, button and anchor delegates to whichever
 * tracked controller is joined to this object through a FixedJoint. With no joint or no
 * KTTrackedController on the connected body, axes read 0, buttons false and the anchor null. Start
 * activates child selectable areas only when this object's Selectable has no parent.
 */
using UnityEngine;

public class ModHoldable : FloatingHoldable
{
	protected override void Awake ()
	{
		// Proxy settings are copied into the child ModSelectables before base.Awake runs.
		SetUpSelectables ();
		base.Awake ();

		KMHoldable proxy = GetComponent<KMHoldable>();
		proxy.OnGetAxisValue += this.GetAxisValue;
		proxy.OnGetButton += this.GetButton;
		proxy.OnGetAnchorTransform += this.GetAnchorTransform;
    }

	protected void Start()
    {
		if(GetComponent<Selectable>().Parent == null)
        {
			ActivateSelectableAreas();
		}
	}

	protected void SetUpSelectables()
    {
		ModSelectable[] proxies = GetComponentsInChildren<ModSelectable>();
		foreach(ModSelectable s in proxies)
        {
			s.CopySettingsFromProxy();
        }
    }

	protected void ActivateSelectableAreas()
    {
		// Includes only active children, since GetComponentsInChildren is called without
		// includeInactive; children without a SelectableArea are skipped.
		ModSelectable[] proxies = GetComponentsInChildren<ModSelectable>();
		foreach (ModSelectable s in proxies)
		{
			if(s.SelectableArea != null)
            {
				s.SelectableArea.ActivateSelectableArea();
			}
		}
	}

	private float GetAxisValue(KMHoldable.AxisEnum axis)
	{
		KTTrackedController controller = this.GetController();
		if (controller != null && controller.OnGetAxis != null)
		{
			return controller.OnGetAxis(axis);
		}
		return 0f;
	}
	
	protected bool GetButton(KMHoldable.ButtonEnum button)
	{
		KTTrackedController controller = this.GetController();
		if (controller != null && controller.OnGetButtonState != null)
		{
			return controller.OnGetButtonState(button);
		}
		return false;
	}

	protected Transform GetAnchorTransform()
	{
		KTTrackedController controller = this.GetController();
		if (controller != null)
		{
			return controller.BodyGrabZone.transform;
		}
		return null;
	}

	/// <summary>
	/// The controller is looked up again on every call, so the delegates follow whichever
	/// controller currently holds the object.
	/// </summary>
	private KTTrackedController GetController()
	{
		FixedJoint fixedJoint = base.GetComponent<FixedJoint>();
		if (fixedJoint != null)
		{
			Rigidbody connectedBody = fixedJoint.connectedBody;
			if (connectedBody.GetComponent<KTTrackedController>() != null)
			{
				return connectedBody.GetComponent<KTTrackedController>();
			}
		}
		return null;
	}

		/// <summary>
		/// Position and rotation are set before parenting, and assigning Transform.parent keeps the
		/// world pose, so the proxy's target values act as world-space coordinates.
		/// </summary>
		public HoldableTarget CreateHoldableTargetWithParent(Transform parent)
		{
			KMHoldable proxy = base.GetComponent<KMHoldable>();

			HoldableTarget target = new GameObject("HoldableTarget").AddComponent<HoldableTarget>();
			target.transform.position = proxy.targetPosition;
			target.transform.rotation = Quaternion.Euler(proxy.targetRotation);
			target.transform.parent = parent;
			target.AnimationIndex = 2; // 2 = Node transfer time animation; should result in the most "natural" animations when a module is returned to its original place after grabbing it
			return target;
		}
}
