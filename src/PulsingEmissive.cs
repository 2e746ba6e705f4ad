using UnityEngine;

/// <summary>
/// Makes a controller diagram button glow on and off while Pulsing is set.
/// </summary>
public class PulsingEmissive : MonoBehaviour
{
	public Renderer Renderer;
	public Color EmissionColor = Color.white;
	public float Period = 1f;

	public bool Pulsing { get; set; }

	protected float pulseStartTime;

	/// <summary>
	/// Restarts the pulse, so buttons synced together glow in step.
	/// </summary>
	public void Sync()
	{
		pulseStartTime = Time.time;
	}

	protected void Update()
	{
		float level = 0f;
		if (Pulsing)
		{
			level = (1f - Mathf.Cos((Time.time - pulseStartTime) / Period * 2f * Mathf.PI)) * 0.5f;
		}
		Renderer.material.SetColor("_EmissionColor", EmissionColor * level);
	}
}
