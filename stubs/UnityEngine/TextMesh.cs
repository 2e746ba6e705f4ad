// Stand-in for UnityEngine.TextMesh: 3D text keeping its string; its size is measured at a fixed advance per character, as no font is loaded.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public sealed class TextMesh : Component
	{
		/// <summary>
		/// Unity's default font size, used while fontSize is 0.
		/// </summary>
		private const int DefaultFontSize = 13;

		[SerializeField]
		private string m_Text = string.Empty;

		[SerializeField]
		private float m_CharacterSize = 1f;

		[SerializeField]
		private int m_FontSize;

		[SerializeField]
		private TextAnchor m_Anchor;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public float characterSize
		{
			get { return m_CharacterSize; }
			set { m_CharacterSize = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public TextAnchor anchor
		{
			get { return m_Anchor; }
			set { m_Anchor = value; }
		}

		/// <summary>
		/// The text's box in local space: each character half a line wide, each line a tenth of the font size times characterSize, placed by the anchor.
		/// </summary>
		internal Bounds LocalBounds()
		{
			string[] lines = m_Text.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Mathf.Max(longest, line.Length);
			}
			float lineHeight = m_CharacterSize * 0.1f * (m_FontSize > 0 ? m_FontSize : DefaultFontSize);
			float width = longest * lineHeight * 0.5f;
			float height = lines.Length * lineHeight;
			int column = (int)m_Anchor % 3;
			int row = (int)m_Anchor / 3;
			float left = -width * column * 0.5f;
			float top = height * row * 0.5f;
			return new Bounds(new Vector3(left + width * 0.5f, top - height * 0.5f, 0f), new Vector3(width, height, 0f));
		}
	}
}
