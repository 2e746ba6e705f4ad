using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Platform;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The visual helpers the rooms and the bomb carry, as the program runs them.
	/// </summary>
	public class VisualTests
	{
		/// <summary>
		/// The dossier's cover shows the version from the build info.
		/// </summary>
		[Fact]
		public void DossierCoverShowsTheBuildVersion()
		{
			SetupRoom room = MissionTests.StartInSetupRoom(false);

			TMPro.TextMeshPro versionText = room.MainMenu.GetComponent<DossierGameVersion>().GameVersionText;
			Assert.True(versionText.gameObject.activeSelf);
			Assert.Equal("Version " + BuildInfoManager.Instance.BuildInfo.Version, versionText.text);
		}

		/// <summary>
		/// The bomb's blob shadow lies on the room's shadow plane, on the line from the ceiling light
		/// through the bomb, once the lights come on at the round's start; it goes when they go off.
		/// </summary>
		[Fact]
		public void BombShadowFallsFromTheCeilingLightWhileItIsOn()
		{
			SetupRoom setup = MissionTests.StartInSetupRoom(true);
			MissionTests.Interact(setup.FreeplayDevice.GetComponent<Selectable>());
			MissionTests.Interact(setup.FreeplayDevice.StartButton);
			Bomb bomb = MissionTests.WaitForBomb();
			Headless.RunFrames(2);
			GameplayRoom room = (GameplayRoom)SceneManager.Instance.CurrentRoom;
			Shadow shadow = Object.FindObjectOfType<Shadow>();
			Assert.False(shadow.GetComponent<Renderer>().enabled);

			Assert.True(Headless.RunUntil(() => room.CeilingLight.Light.enabled, 20f));
			Headless.Step();
			Assert.True(shadow.GetComponent<Renderer>().enabled);
			Assert.Equal(room.ShadowInfo.PlaneCenter.y, shadow.transform.position.y, 3);
			Vector3 light = room.ShadowInfo.ShadowLight.transform.position;
			Vector3 towardBomb = (bomb.transform.position - light).normalized;
			Vector3 towardShadow = (shadow.transform.position - light).normalized;
			Assert.True(Vector3.Distance(towardBomb, towardShadow) < 0.001f);

			room.CeilingLight.TurnOff(false);
			Headless.Step();
			Assert.False(shadow.GetComponent<Renderer>().enabled);
		}

		/// <summary>
		/// The mouse-glance bands on the fixed rig's HUD (screen height 1) lie along the screen's
		/// edges, and keep to them when the resolution changes.
		/// </summary>
		[Fact]
		public void MouseGlanceBandsKeepToTheScreenEdges()
		{
			MissionTests.StartInSetupRoom(false);
			float band = MouseControls.SCREEN_BOUNDARY_PERCENT;
			MouseGlanceBar[] bars = Object.FindObjectsOfType<MouseGlanceBar>();
			Transform top = bars.Single(b => b.name == "TopBar").transform;
			Transform right = bars.Single(b => b.name == "RightBar").transform;
			float extra = (Screen.width - Screen.height) / (float)Screen.height;
			Assert.Equal(0.5f - band / 2, top.localPosition.y, 4);
			Assert.Equal(1f - 2 * band + extra, top.localScale.x, 4);
			Assert.Equal(0.5f - band / 2 + extra / 2, right.localPosition.x, 4);

			AbstractPlatformUtil.Instance.ResolutionChanged(1000, 1000, false);
			Assert.Equal(1f - 2 * band, top.localScale.x, 4);
			Assert.Equal(0.5f - band / 2, right.localPosition.x, 4);
		}
	}
}
