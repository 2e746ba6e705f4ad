using System;
using UnityEngine;

/// <summary>
/// The mod kit's mark on a needy module: like KMBombModule, with the needy timer's start, stop and
/// expiry told to the mod.
/// </summary>
public class KMNeedyModule : MonoBehaviour
{
	public string ModuleType;
	public string ModuleDisplayName;
	public float CountdownTime = 30f;

	public Func<bool> OnPass;
	public Func<bool> OnStrike;
	public Action OnActivate;
	public Action OnNeedyActivation;
	public Action OnNeedyDeactivation;
	public Action OnTimerExpired;

	public void HandlePass()
	{
		if (OnPass != null)
		{
			OnPass();
		}
	}

	public void HandleStrike()
	{
		if (OnStrike != null)
		{
			OnStrike();
		}
	}
}
