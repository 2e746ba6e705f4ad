using UnityEngine;

/// <summary>
/// The game's side of a mod's bomb casing: how many modules it holds, one slot of all the faces'
/// anchors going to the timer.
/// </summary>
public class ModBomb : MonoBehaviour
{
	public int GetMaximumModules()
	{
		int count = 0;
		foreach (KMBombFace face in GetComponent<KMBomb>().Faces)
		{
			count += face.Anchors.Count;
		}
		return count - 1;
	}

	public int GetMaximumModulesFrontFace()
	{
		KMBomb bomb = GetComponent<KMBomb>();
		return bomb.Faces.Count > 0 ? bomb.Faces[0].Anchors.Count - 1 : 0;
	}
}
