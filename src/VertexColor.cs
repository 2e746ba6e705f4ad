using UnityEngine;

/// <summary>
/// Colour given to every vertex of this object's mesh, so menu pieces fade without a material of
/// their own.
/// </summary>
public class VertexColor : MonoBehaviour
{
	public Color VertColor = Color.white;
}
