using TMPro;
using UnityEngine;

/// <summary>
/// One transparency for every text and vertex-coloured piece under this object.
/// </summary>
public class ChildTransparency : MonoBehaviour
{
	protected float transparency = 1f;

	public float Transparency
	{
		get
		{
			return transparency;
		}
		set
		{
			transparency = Mathf.Clamp01(value);
			foreach (TextMeshPro text in GetComponentsInChildren<TextMeshPro>(true))
			{
				Color color = text.color;
				color.a = transparency;
				text.color = color;
			}
			foreach (VertexColor vertexColor in GetComponentsInChildren<VertexColor>(true))
			{
				Color color = vertexColor.VertColor;
				color.a = transparency;
				vertexColor.VertColor = color;
			}
		}
	}
}
