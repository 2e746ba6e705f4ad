/*
 * Switches a component's backing between a normal and a deep model by toggling two child objects,
 * falling back to Normal at Start if nothing chose one first.
 */
using UnityEngine;

public class BombComponentBacking : MonoBehaviour
{
	public enum BackingType
	{
		Normal,
		Deep
	}

	public GameObject BackingNormal;
	public GameObject BackingDeep;

	protected bool wasSet;
	protected BackingType currentBacking;
	
	public BackingType CurrentBacking
	{
		get
		{
			return currentBacking;
		}
		set
		{
			// Start checks this flag, so a backing set before Start is not overwritten by the
			// default.
			wasSet = true;
			currentBacking = value;
			
			if (value == BackingType.Deep)
			{
				BackingDeep.SetActive(true);
				BackingNormal.SetActive(false);
			}
			else
			{
				BackingDeep.SetActive(false);
				BackingNormal.SetActive(true);
			}
		}
	}

	private void Start() {
		if (!wasSet)
		{
			CurrentBacking = BackingType.Normal;
		}
	}
}
