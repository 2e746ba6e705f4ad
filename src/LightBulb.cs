using UnityEngine;

/// <summary>
/// A bulb whose glow follows a brightness from 0 (off) to 1.
/// </summary>
public class LightBulb : MonoBehaviour
{
	protected float brightness;

	public float Brightness
	{
		get { return brightness; }
		set { brightness = Mathf.Clamp01(value); }
	}
}
