/*
 * Redirects HOME to a temporary folder with a Desktop, holds P for one headless frame, and checks
 * that the camera's ScreenshotSaver wrote a PNG sized like the screen. The finally block restores
 * HOME and deletes the folder whatever the outcome.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ProblemReporterTests
	{
		/// <summary>
		/// P saves a snapshot folder on the desktop; each camera with a ScreenshotSaver writes its next rendered frame there as a PNG of the screen's size.
		/// </summary>
		[Fact]
		public void PressingPSavesEachCamerasNextFrameAsPng()
		{
			Headless.Reset();
			string home = Path.Combine(Path.GetTempPath(), "reporter-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Desktop"));
			// HOME is restored from this value afterward; a null value removes the variable again.
			string previousHome = Environment.GetEnvironmentVariable("HOME");
			Environment.SetEnvironmentVariable("HOME", home);
			try
			{
				GameObject cameraObject = new GameObject("Camera");
				cameraObject.AddComponent<Camera>();
				cameraObject.AddComponent<ScreenshotSaver>();
				new GameObject("Reporter").AddComponent<ProblemReporter>();
				Headless.Step();

				Input.SetKey(KeyCode.P, true);
				Headless.Step();
				Input.SetKey(KeyCode.P, false);
				Headless.Step();

				// The snapshot folder's name is not fixed here, so every subfolder under the
				// temporary home is searched.
				string[] shots = Directory.GetFiles(home, "screenshot_0.png", SearchOption.AllDirectories);
				Assert.Single(shots);
				byte[] png = File.ReadAllBytes(shots[0]);
				Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new byte[] { png[0], png[1], png[2], png[3] });
				// A PNG's IHDR chunk stores the width at byte 16 and the height at byte 20, each
				// as four big-endian bytes; for example 00 00 03 20 reads as 800.
				Assert.Equal(Screen.width, BigEndian(png, 16));
				Assert.Equal(Screen.height, BigEndian(png, 20));
				Assert.Null(cameraObject.GetComponent<ScreenshotSaverWorker>());
			}
			finally
			{
				Environment.SetEnvironmentVariable("HOME", previousHome);
				if (Directory.Exists(home))
				{
					Directory.Delete(home, true);
				}
			}
		}

		private static int BigEndian(byte[] bytes, int offset)
		{
			return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
		}
	}
}
