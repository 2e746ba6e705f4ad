/*
 * Holds shared constants: the interact input name, a selection colour, a fallback window
 * resolution, a minimum aspect ratio, and a helper that turns a Direction into a Z-style Euler
 * angle.
 */
using UnityEngine;


namespace BombGame
{
	// Shared constant values... Magical numbers go here. :D
	public class Constants
	{
		public static readonly string INPUT_NAME_INTERACT = "Interact";
		public static readonly Color DEFAULT_SELECTION_COLOR = new Color(1.0f, 0.5f, 0.4f);
        public static readonly Resolution STANDALONE_FALLBACK_RESOLUTION = new Resolution() { width = 1024, height = 768 };

        public static float EulerAngleFromRotation(Direction rotation)
        {
            float angle = 0.0f;
            // Angles go clockwise from Up: Right 90, Down 180, Left 270; any other value keeps the
            // 0 start.
            switch (rotation)
            {
            case Direction.Up:
                angle = 0.0f;
                break;
            case Direction.Down:
                angle = 180.0f;
                break;
            case Direction.Right:
                angle = 90.0f;
                break;
            case Direction.Left:
                angle = 270.0f;
                break;
            }
            return angle;
        }

        public static readonly float MIN_ASPECT_RATIO = 1.25f;
	}
}
