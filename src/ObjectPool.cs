using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of prefabs to pick one from at random.
/// </summary>
[Serializable]
public class ObjectPool
{
	public List<GameObject> Objects = new List<GameObject>();

	public GameObject GetRandomObject()
	{
		return Objects[UnityEngine.Random.Range(0, Objects.Count)];
	}
}
