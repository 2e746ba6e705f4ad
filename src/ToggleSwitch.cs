/*
 * A two-position lever: each interaction with the Selectable on the same object flips ToggleState,
 * turns Lever to the matching Euler angles and passes the new state to OnToggle, while
 * SetInitialState sets the position without raising OnToggle.
 */
using System;
using UnityEngine;

/// <summary>
/// A two-position switch; each interaction flips it and reports the new position.
/// </summary>
public class ToggleSwitch : MonoBehaviour
{
	public Vector3 OffRotation;
	public Vector3 OnRotation;
	public Transform Lever;

	public Action<bool> OnToggle;

	public bool ToggleState { get; protected set; }

	void Awake()
	{
		GetComponent<Selectable>().OnInteract += Toggle;
	}

	public void SetInitialState(bool state)
	{
		ToggleState = state;
		UpdateLever();
	}

	protected bool Toggle()
	{
		ToggleState = !ToggleState;
		UpdateLever();
		if (OnToggle != null)
		{
			OnToggle(ToggleState);
		}
		return false;
	}

	protected void UpdateLever()
	{
		if (Lever != null)
		{
			Lever.localRotation = Quaternion.Euler(ToggleState ? OnRotation : OffRotation);
		}
	}
}
