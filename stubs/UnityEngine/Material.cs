// Stand-in for UnityEngine.Material: a shader with named colour, float and texture properties and keywords, kept for reading back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		/// <summary>
		/// Unity's default queue for opaque geometry, used when no queue is set on the material.
		/// </summary>
		private const int GeometryQueue = 2000;

		private static readonly int PROP_COLOR = Shader.PropertyToID("_Color");
		private static readonly int PROP_MAIN_TEX = Shader.PropertyToID("_MainTex");

		private Shader shaderValue;
		private int customRenderQueue = -1;
		private Dictionary<int, Color> colors = new Dictionary<int, Color>();
		private Dictionary<int, float> floats = new Dictionary<int, float>();
		private Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		private List<string> keywords = new List<string>();
		private Vector2 mainTexOffset;

		/// <summary>
		/// A placeholder material (loaded art), on the standard shader.
		/// </summary>
		internal Material()
		{
			shaderValue = Shader.Find("Standard");
		}

		public Material(Shader shader)
		{
			shaderValue = shader;
			name = string.Empty;
		}

		/// <summary>
		/// A copy of source: its shader, render queue, properties, keywords and name.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			shaderValue = source.shaderValue;
			customRenderQueue = source.customRenderQueue;
			colors = new Dictionary<int, Color>(source.colors);
			floats = new Dictionary<int, float>(source.floats);
			textures = new Dictionary<int, Texture>(source.textures);
			keywords = new List<string>(source.keywords);
			mainTexOffset = source.mainTexOffset;
		}

		/// <summary>
		/// Setting a shader drops a render queue set on the material, as Unity does.
		/// </summary>
		public Shader shader
		{
			get { return shaderValue; }
			set
			{
				shaderValue = value;
				customRenderQueue = -1;
			}
		}

		public int renderQueue
		{
			get { return customRenderQueue >= 0 ? customRenderQueue : GeometryQueue; }
			set { customRenderQueue = value; }
		}

		public Color color
		{
			get { return GetColor(PROP_COLOR); }
			set { SetColor(PROP_COLOR, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(PROP_MAIN_TEX); }
			set { SetTexture(PROP_MAIN_TEX, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return mainTexOffset; }
			set { mainTexOffset = value; }
		}

		public void SetColor(string name, Color value)
		{
			SetColor(Shader.PropertyToID(name), value);
		}

		public void SetColor(int nameID, Color value)
		{
			colors[nameID] = value;
		}

		/// <summary>
		/// White while the colour was never set, as a shader's default colour.
		/// </summary>
		public Color GetColor(string name)
		{
			return GetColor(Shader.PropertyToID(name));
		}

		public Color GetColor(int nameID)
		{
			Color value;
			return colors.TryGetValue(nameID, out value) ? value : Color.white;
		}

		public void SetFloat(string name, float value)
		{
			SetFloat(Shader.PropertyToID(name), value);
		}

		public void SetFloat(int nameID, float value)
		{
			floats[nameID] = value;
		}

		public float GetFloat(string name)
		{
			return GetFloat(Shader.PropertyToID(name));
		}

		public float GetFloat(int nameID)
		{
			float value;
			floats.TryGetValue(nameID, out value);
			return value;
		}

		public void SetTexture(string name, Texture value)
		{
			SetTexture(Shader.PropertyToID(name), value);
		}

		public void SetTexture(int nameID, Texture value)
		{
			textures[nameID] = value;
		}

		public Texture GetTexture(string name)
		{
			return GetTexture(Shader.PropertyToID(name));
		}

		public Texture GetTexture(int nameID)
		{
			Texture value;
			textures.TryGetValue(nameID, out value);
			return value;
		}

		public void EnableKeyword(string keyword)
		{
			if (!keywords.Contains(keyword))
			{
				keywords.Add(keyword);
			}
		}

		public void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}

		/// <summary>
		/// Nothing is drawn; the pass is always there.
		/// </summary>
		public bool SetPass(int pass)
		{
			return true;
		}
	}
}
