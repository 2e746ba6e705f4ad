/*
 * Each time the object is enabled, shows its renderer at full vertex-colour alpha, then uses
 * LeanTween to fade the alpha from 1 to 0 over DimTime seconds and hides the renderer when the
 * fade ends.
 */
using UnityEngine;

public class Flash : MonoBehaviour
{
	public float DimTime = 1.0f;

	protected VertexColor vertColour;

	protected void Awake()
	{
		// Awake runs before OnEnable, so the VertexColor component is found by the time the fade
		// starts.
		vertColour = GetComponent<VertexColor>();
	}

	protected void OnEnable()
	{
		GetComponent<Renderer>().enabled = true;
		Color c = vertColour.VertColor;
		c.a = 1;
		vertColour.VertColor = c;

		LeanTween.value(gameObject, (newValue) => { Color col = vertColour.VertColor; col.a = newValue; vertColour.VertColor = col; }, 1, 0, DimTime).setOnComplete(() => GetComponent<Renderer>().enabled = false);
	}
}
