// Stand-in for UnityEngine.ScriptableObject and UnityEngine.TextAsset: data assets.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
		}

		public static ScriptableObject CreateInstance(string className)
		{
			Type t = TypeFinder.Find(className);
			if (t == null)
			{
				Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(t);
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = Construct(type);
			if (so != null)
			{
				Wake(so);
			}
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Makes the instance without its Awake/OnEnable (the asset loader sets fields first).</summary>
		internal static ScriptableObject Construct(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created because it is not a ScriptableObject.");
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Lifecycle.RegisterLoose(so);
			return so;
		}

		internal static void Wake(ScriptableObject so)
		{
			Lifecycle.Call(so, "Awake");
			if (!so.m_Destroyed)
			{
				Lifecycle.Call(so, "OnEnable");
			}
		}
	}

	public class TextAsset : Object
	{
		private byte[] m_Bytes;
		private string m_Text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? "";
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					m_Text = DecodeString(m_Bytes);
				}
				return m_Text;
			}
		}

		public byte[] bytes
		{
			get
			{
				if (m_Bytes == null)
				{
					m_Bytes = Encoding.UTF8.GetBytes(m_Text);
				}
				return m_Bytes;
			}
		}

		private static string DecodeString(byte[] data)
		{
			int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, skip, data.Length - skip);
		}

		public override string ToString()
		{
			return text;
		}
	}
}
