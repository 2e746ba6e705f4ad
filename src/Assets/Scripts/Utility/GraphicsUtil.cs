using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utility
{
	/// <summary>
	/// Display modes and screen resolutions for the graphics page.
	/// </summary>
	public static class GraphicsUtil
	{
		/// <summary>
		/// Windowed at index 0, full screen at index 1.
		/// </summary>
		public static readonly List<GraphicsMode> GraphicsModes = new List<GraphicsMode>
		{
			new GraphicsMode { FullScreen = false, Term = "Dossier/graphicsMode_windowed" },
			new GraphicsMode { FullScreen = true, Term = "Dossier/graphicsMode_fullscreen" }
		};

		/// <summary>
		/// The screen's resolutions and the current one (a window may have any size), each size
		/// once (refresh rates are not offered), smallest first.
		/// </summary>
		public static List<Resolution> GetValidResolutions()
		{
			List<Resolution> resolutions = new List<Resolution>();
			List<Resolution> offered = new List<Resolution>(Screen.resolutions);
			offered.Add(GetCurrentResolution());
			foreach (Resolution resolution in offered)
			{
				int index;
				if (!ContainsResolution(resolutions, resolution, out index))
				{
					resolutions.Add(resolution);
				}
			}
			resolutions.Sort((a, b) => a.width != b.width ? a.width.CompareTo(b.width) : a.height.CompareTo(b.height));
			return resolutions;
		}

		public static Resolution GetCurrentResolution()
		{
			Resolution resolution = new Resolution();
			resolution.width = Screen.width;
			resolution.height = Screen.height;
			return resolution;
		}

		/// <summary>
		/// Matches on width and height only.
		/// </summary>
		public static bool ContainsResolution(List<Resolution> resolutions, Resolution resolution, out int index)
		{
			index = resolutions.FindIndex(r => r.width == resolution.width && r.height == resolution.height);
			return index >= 0;
		}
	}
}
