/*
 * Serializable pair of a shader and a free-text note, editable in Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class IgnoredShader
{
	public Shader Shader;

	public string Note;
}
