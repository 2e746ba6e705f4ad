using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game shader names of a renderer's material slots, one per slot, written when the mod was
/// built, so a mod from another engine version can have its shaders swapped by name.
/// </summary>
public class KMMaterialInfo : MonoBehaviour
{
	public List<string> ShaderNames = new List<string>();
}
