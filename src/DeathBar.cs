using UnityEngine;

/// <summary>
/// A bar that fills from 0 to 1 along its local x axis.
/// </summary>
public class DeathBar : MonoBehaviour
{
	public Transform Bar;

	protected float value;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = value;
			Bar.localScale = new Vector3(Mathf.Clamp01(value), 1f, 1f);
		}
	}
}
