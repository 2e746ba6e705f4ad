// Stand-in for TextMeshPro's TMP_Text: keeps text, colour, size, alignment and materials, and lays the text out into lines with a simple per-character width model.
using System.Text;
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_Text : MonoBehaviour
	{
		/// <summary>
		/// Average glyph advance and line height, in ems, of the simple layout model.
		/// </summary>
		protected const float CHAR_WIDTH_EMS = 0.5f;
		protected const float LINE_HEIGHT_EMS = 1.2f;
		protected const float AUTO_SIZE_STEP = 0.5f;

		[SerializeField]
		protected string m_text = string.Empty;
		[SerializeField]
		protected Color m_fontColor = Color.white;
		[SerializeField]
		protected float m_fontSize = 36f;
		[SerializeField]
		protected float m_fontSizeMin = 18f;
		[SerializeField]
		protected float m_fontSizeMax = 72f;
		[SerializeField]
		protected bool m_enableAutoSizing;
		[SerializeField]
		protected bool m_enableWordWrapping = true;
		[SerializeField]
		protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
		/// <summary>
		/// Size of the text's rectangle (the RectTransform's size in TextMeshPro).
		/// </summary>
		[SerializeField]
		protected float m_width = 20f;
		[SerializeField]
		protected float m_height = 5f;
		[SerializeField]
		protected Material m_sharedMaterial;

		protected Material m_fontMaterial;
		protected TMP_TextInfo m_textInfo = new TMP_TextInfo();
		protected Bounds m_bounds;
		protected bool m_havePropertiesChanged = true;

		public string text
		{
			get { return m_text; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (value == m_text)
				{
					return;
				}
				m_text = value;
				m_havePropertiesChanged = true;
			}
		}

		public Color color
		{
			get { return m_fontColor; }
			set { m_fontColor = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set
			{
				m_fontSize = value;
				m_havePropertiesChanged = true;
			}
		}

		public float fontSizeMax
		{
			get { return m_fontSizeMax; }
			set
			{
				m_fontSizeMax = value;
				m_havePropertiesChanged = true;
			}
		}

		public bool enableAutoSizing
		{
			get { return m_enableAutoSizing; }
			set
			{
				m_enableAutoSizing = value;
				m_havePropertiesChanged = true;
			}
		}

		public bool enableWordWrapping
		{
			get { return m_enableWordWrapping; }
			set
			{
				m_enableWordWrapping = value;
				m_havePropertiesChanged = true;
			}
		}

		public TextAlignmentOptions alignment
		{
			get { return m_textAlignment; }
			set
			{
				m_textAlignment = value;
				m_havePropertiesChanged = true;
			}
		}

		/// <summary>
		/// The material shared with other texts using the same font.
		/// </summary>
		public Material fontSharedMaterial
		{
			get
			{
				if (m_sharedMaterial == null)
				{
					m_sharedMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
				}
				return m_sharedMaterial;
			}
			set
			{
				m_sharedMaterial = value;
				m_fontMaterial = null;
			}
		}

		/// <summary>
		/// This text's own copy of the shared material, made on first use.
		/// </summary>
		public Material fontMaterial
		{
			get
			{
				if (m_fontMaterial == null)
				{
					m_fontMaterial = new Material(fontSharedMaterial);
				}
				return m_fontMaterial;
			}
			set { material = value; }
		}

		public Material material
		{
			get { return fontMaterial; }
			set
			{
				if (value == m_sharedMaterial)
				{
					return;
				}
				m_sharedMaterial = value;
				m_fontMaterial = value;
			}
		}

		/// <summary>
		/// The layout of the last mesh update.
		/// </summary>
		public TMP_TextInfo textInfo
		{
			get { return m_textInfo; }
		}

		/// <summary>
		/// Local bounds of the laid-out text as of the last mesh update.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				if (m_havePropertiesChanged)
				{
					ForceMeshUpdate();
				}
				return m_bounds;
			}
		}

		public void SetMaterialDirty()
		{
		}

		public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
		{
			m_textInfo = GenerateTextInfo(m_text);
			m_havePropertiesChanged = false;
		}

		/// <summary>
		/// Lays out the given text (auto-sizing the font if enabled) and returns its layout.
		/// </summary>
		public TMP_TextInfo GetTextInfo(string text)
		{
			m_textInfo = GenerateTextInfo(text);
			return m_textInfo;
		}

		/// <summary>
		/// The mesh is rebuilt before rendering when something changed, as TextMeshPro does.
		/// </summary>
		protected virtual void LateUpdate()
		{
			if (m_havePropertiesChanged)
			{
				ForceMeshUpdate();
			}
		}

		/// <summary>
		/// Size of one em in this component's units for the given font size.
		/// </summary>
		protected abstract float EmSize(float size);

		protected TMP_TextInfo GenerateTextInfo(string source)
		{
			string plain = StripTags(source ?? string.Empty);
			float size = m_fontSize;
			int lines;
			float width;
			if (m_enableAutoSizing)
			{
				// Shrinks from the maximum size until the text fits the rectangle.
				size = m_fontSizeMax;
				while (true)
				{
					LayOut(plain, size, out lines, out width);
					bool fits = lines * EmSize(size) * LINE_HEIGHT_EMS <= m_height && (m_enableWordWrapping || width <= m_width);
					if (fits || size - AUTO_SIZE_STEP < m_fontSizeMin)
					{
						break;
					}
					size -= AUTO_SIZE_STEP;
				}
				m_fontSize = size;
			}
			else
			{
				LayOut(plain, size, out lines, out width);
			}

			TMP_TextInfo info = new TMP_TextInfo();
			info.lineCount = lines;
			info.characterCount = plain.Replace("\n", string.Empty).Replace("\r", string.Empty).Length;
			m_bounds = ComputeBounds(width, lines * EmSize(size) * LINE_HEIGHT_EMS);
			return info;
		}

		/// <summary>
		/// Counts lines: explicit line breaks, and with word wrapping, breaks between words where a
		/// line would pass the rectangle's width (a word longer than the width is broken).
		/// </summary>
		protected void LayOut(string plain, float size, out int lines, out float maxWidth)
		{
			lines = 0;
			maxWidth = 0f;
			if (plain.Length == 0)
			{
				return;
			}
			float charWidth = EmSize(size) * CHAR_WIDTH_EMS;
			string[] paragraphs = plain.Replace("\r\n", "\n").Split('\n');
			int count = paragraphs.Length;
			// A break at the very end starts no visible line.
			if (count > 1 && paragraphs[count - 1].Length == 0)
			{
				count--;
			}
			for (int p = 0; p < count; p++)
			{
				string paragraph = paragraphs[p];
				lines++;
				if (!m_enableWordWrapping || m_width <= 0f)
				{
					maxWidth = Mathf.Max(maxWidth, paragraph.Length * charWidth);
					continue;
				}
				float lineWidth = 0f;
				string[] words = paragraph.Split(' ');
				for (int w = 0; w < words.Length; w++)
				{
					float wordWidth = words[w].Length * charWidth;
					float spaceWidth = w > 0 ? charWidth : 0f;
					if (lineWidth > 0f && lineWidth + spaceWidth + wordWidth > m_width)
					{
						maxWidth = Mathf.Max(maxWidth, lineWidth);
						lines++;
						lineWidth = 0f;
						spaceWidth = 0f;
					}
					lineWidth += spaceWidth + wordWidth;
					while (lineWidth > m_width && wordWidth > m_width)
					{
						// A word wider than the line is split across lines.
						int perLine = Mathf.Max(1, Mathf.FloorToInt(m_width / charWidth));
						lineWidth -= perLine * charWidth;
						wordWidth -= perLine * charWidth;
						maxWidth = Mathf.Max(maxWidth, perLine * charWidth);
						lines++;
					}
				}
				maxWidth = Mathf.Max(maxWidth, lineWidth);
			}
		}

		protected Bounds ComputeBounds(float width, float height)
		{
			int value = (int)m_textAlignment;
			float x = 0f;
			if ((value & 1) != 0)
			{
				x = -m_width / 2f + width / 2f;
			}
			else if ((value & 4) != 0)
			{
				x = m_width / 2f - width / 2f;
			}
			float y = 0f;
			if ((value & 256) != 0)
			{
				y = m_height / 2f - height / 2f;
			}
			else if ((value & 1024) != 0)
			{
				y = -m_height / 2f + height / 2f;
			}
			return new Bounds(new Vector3(x, y, 0f), new Vector3(width, height, 0f));
		}

		/// <summary>
		/// Rich-text tags take no room.
		/// </summary>
		protected static string StripTags(string source)
		{
			if (source.IndexOf('<') < 0)
			{
				return source;
			}
			StringBuilder builder = new StringBuilder(source.Length);
			int i = 0;
			while (i < source.Length)
			{
				if (source[i] == '<')
				{
					int end = source.IndexOf('>', i + 1);
					if (end > i + 1)
					{
						i = end + 1;
						continue;
					}
				}
				builder.Append(source[i]);
				i++;
			}
			return builder.ToString();
		}
	}
}
