/*
 * Gives the object a random color at start and shows blue while highlighted. Unhighlighting
 * restores the random color, so that color is only shown after the first unhighlight.
 */
using UnityEngine;

public class TestToyCube : MonoBehaviour
{
	protected Color color;
	protected MeshRenderer meshRenderer;

	// Use this for initialization
	public void Start()
	{
		color = Random.ColorHSV();
		meshRenderer = GetComponent<MeshRenderer>();
	}

	public void OnHighlighted()
	{
		meshRenderer.material.color = Color.blue;
	}

	public void OnUnhighlighted()
	{
		meshRenderer.material.color = color;
	}
}
