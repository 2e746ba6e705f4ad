using UnityEngine;

/// <summary>
/// A piece of edgework on the bomb casing. Init draws its content from the bomb's seed; Activate
/// shows it once the lights come on.
/// </summary>
public abstract class Widget : MonoBehaviour
{
	public abstract void Init(System.Random rand);

	public virtual void Activate()
	{
	}
}
