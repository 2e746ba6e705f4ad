// Stands in for UnityEngine.WWW: reads a local file (file:// URL) at once; there is no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private readonly byte[] data;

		public WWW(string url)
		{
			this.url = url;
			string path = LocalPath(url);
			if (path == null)
			{
				error = "Cannot resolve destination host: no network in the headless engine";
			}
			else if (!File.Exists(path))
			{
				error = "Couldn't open file " + path;
			}
			else
			{
				data = File.ReadAllBytes(path);
			}
		}

		public string url { get; private set; }

		/// <summary>The file is read in the constructor, so the request is always done.</summary>
		public bool isDone { get { return true; } }

		public float progress { get { return 1f; } }

		/// <summary>Null when the file was read.</summary>
		public string error { get; private set; }

		public byte[] bytes { get { return data ?? new byte[0]; } }

		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }

		/// <summary>A placeholder clip named after the file: no sound is decoded.</summary>
		public AudioClip GetAudioClip()
		{
			return GetAudioClip(true);
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			string path = LocalPath(url);
			AudioClip clip = AudioClip.Create(path == null ? "" : Path.GetFileNameWithoutExtension(path), 0, 1, 44100, false);
			return clip;
		}

		public void Dispose()
		{
		}

		private static string LocalPath(string url)
		{
			if (url == null || !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			string rest = Uri.UnescapeDataString(url.Substring("file:".Length)).TrimStart('/');
			if (rest.Length >= 2 && rest[1] == ':')
			{
				return rest;
			}
			return "/" + rest;
		}
	}
}
