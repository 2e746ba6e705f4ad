using System;
using UnityEngine;

/// <summary>
/// The mod kit's mark on a regular bomb module. The mod calls HandlePass/HandleStrike; the game
/// answers through OnPass/OnStrike and tells the mod when the lights come on through OnActivate.
/// </summary>
public class KMBombModule : MonoBehaviour
{
	public string ModuleType;
	public string ModuleDisplayName;

	public Func<bool> OnPass;
	public Func<bool> OnStrike;
	public Action OnActivate;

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
