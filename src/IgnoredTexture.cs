/*
 * Serializable pair of a texture and a free-text note, editable in Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class IgnoredTexture
{
	public Texture2D Texture;

	public string Note;
}
