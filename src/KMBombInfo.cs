using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a mod may ask about the bomb it sits on. ModBombInfo answers; with no answer the time is
/// 0, the strikes 0 and the lists empty.
/// </summary>
public class KMBombInfo : MonoBehaviour
{
	public Func<float> OnGetTime;
	public Func<int> OnGetStrikes;
	public Func<List<string>> OnGetModuleNames;
	public Func<List<string>> OnGetSolvedModuleNames;
	public Func<string> OnGetSerialNumber;
	public Action OnBombExploded;
	public Action OnBombSolved;

	public float GetTime()
	{
		return OnGetTime != null ? OnGetTime() : 0f;
	}

	public int GetStrikes()
	{
		return OnGetStrikes != null ? OnGetStrikes() : 0;
	}

	public List<string> GetModuleNames()
	{
		return OnGetModuleNames != null ? OnGetModuleNames() : new List<string>();
	}

	public List<string> GetSolvedModuleNames()
	{
		return OnGetSolvedModuleNames != null ? OnGetSolvedModuleNames() : new List<string>();
	}

	public string GetSerialNumber()
	{
		return OnGetSerialNumber != null ? OnGetSerialNumber() : null;
	}
}
