/*
 * Holds one button position; the setter is private and only the constructor uses it, so every new
 * instance starts dirty.
 */
using UnityEngine;

public class ButtonPosition
{
    private Vector2 m_Position;
    public bool IsDirty { get; internal set; }

	public ButtonPosition (Vector2 pos)
	{
        Position = pos;
	}

    public Vector2 Position
    {
        get { return m_Position; }
        private set
        {
            m_Position = value;
            IsDirty = true;
        }
    }
}
